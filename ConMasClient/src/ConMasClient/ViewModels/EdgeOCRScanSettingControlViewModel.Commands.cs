/*
 * Covers importing and exporting the reading settings as XML, confirming the screen, choosing the
 * target master list, and the zoomable canvas with its background image and rectangles. An import
 * loads the file into a restored cluster and runs a chain of checks that may ask the user and
 * correct the cluster; only then does it replace the rows, the master and the image. Export builds
 * an XML document from the current rows and a copy of ParamModel's cluster, with the date rules
 * stripped. The BackgroundImage setter drives the canvas: it sets the pixel size, zoom and
 * WidthRatio and rebuilds CanvasElements, whose first element is always the image. The warning for
 * async methods without await is suppressed for the whole file.
 */
#pragma warning disable CS1998 // 非同期メソッドは、'await' 演算子がないため、同期的に実行されます
using ConMasClient.Common;
using ConMasDesigner.Domain;
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.Service;
using ConMasDesigner.Domain.ValueDefinitions;
using LibConMas;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ConMasClient.ViewModels
{
    public partial class EdgeOCRScanSettingControlViewModel
    {
        #region 設定の読み込み

        /// <summary>
        /// Property names compared in Condition_PropertyChanged; namePropName is also the key of
        /// the name-length error.
        /// </summary>
        private static string namePropCat = "ReadingCategory";
        private static string namePropName = "TargetName";

        /// <summary>
        /// Passes when the file yielded a cluster. On failure it shows an error and returns false,
        /// so the import stops; it runs first because the later checks read the cluster.
        /// </summary>
        private static CheckerForImportedCluster _CheckerVaildXML = new(){
            IsOK = checker => checker.EdgeOCRCluster != null,
            ConfirmationForContinue = checker =>
            {
                MessageBox.Error(ConMasDesigner.Domain.ValueDefinitions.CommonResource.InvalidXML);
                return false;
            }
        };
        /// <summary>
        /// Areas whose category is not in the known list are stored in Context, so that the
        /// correction step can set them to Default after the user agrees.
        /// </summary>
        private static CheckerForImportedCluster _CheckerValidReadingCategory = new(){
            IsOK = checker =>
            {
                var categories = EdgeOCRValueDefinition.ReadingCategories;
                var invalidCategoryAreas = checker.EdgeOCRCluster.Areas.Where(a => !categories.Contains(a.ReadingCategory));
                checker.Context["invalidCategoryAreas"] = invalidCategoryAreas;
                return !invalidCategoryAreas.Any();
            },
            ConfirmationForContinue = checker =>
            {
                return MessageBox.OkCancel(ConMasDesigner.Domain.ValueDefinitions.CommonResource.InvalidReadingCategory).Ok;
            },
            ActionOnCorrection = checker =>
            {
                var invalidCategoryAreas = checker.Context["invalidCategoryAreas"] as IEnumerable<Area>;
                foreach(var area in invalidCategoryAreas)
                {
                    area.ReadingCategory = ReadingCategory.Default;
                }
            }
        };
        /// <summary>
        /// A missing or empty image passes; otherwise the bytes must be PNG or JPEG. If the user
        /// chooses to continue, the image is dropped.
        /// </summary>
        private static CheckerForImportedCluster _CheckerValidBackgroundImage = new(){
            IsOK = checker =>
            {
                var img = checker.EdgeOCRCluster.BackgroundImage;
                return img == null || img.Length == 0 || IsPngOrJpeg(img.IdentifyImageFormat());
            },
            ConfirmationForContinue = checker =>
            {
                return MessageBox.OkCancel(ConMasDesigner.Domain.ValueDefinitions.CommonResource.CouldNotRestoreImage).Ok;
            },
            ActionOnCorrection = checker => checker.EdgeOCRCluster.BackgroundImage = null
        };
        /// <summary>
        /// One import check. IsOK or IsOKAsync decides; on failure ConfirmationForContinue asks
        /// whether to go on, and only then does ActionOnCorrection edit the cluster. Context
        /// carries data from the test to the correction. The static instances are shared, so
        /// EdgeOCRCluster and Context hold the last cluster they checked.
        /// </summary>
        public class CheckerForImportedCluster
        {
            public EdgeOCRCluster EdgeOCRCluster { get; set; }
            public Func<CheckerForImportedCluster, bool> IsOK { get; set; }
            public Func<CheckerForImportedCluster, Task<bool>> IsOKAsync { get; set; }
            public Func<CheckerForImportedCluster, bool> ConfirmationForContinue { get; set; }
            public Action<CheckerForImportedCluster> ActionOnCorrection { get; set; }
            public Dictionary<string, object> Context { get; set; } = new();


            /// <summary>
            /// The wait cursor covers only the test, so the confirmation dialog appears with a
            /// normal cursor.
            /// </summary>
            public bool Check(EdgeOCRCluster cluster)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                EdgeOCRCluster = cluster;
                var isValid = IsOK(this);
                Mouse.OverrideCursor = null;
                var isValidOrConfirmed = isValid;
                if(!isValid)
                {
                    isValidOrConfirmed = ConfirmationForContinue(this);
                    if(isValidOrConfirmed)
                    {
                        ActionOnCorrection?.Invoke(this);
                    }
                }
                return isValidOrConfirmed;
            }

            /// <summary>
            /// IsOKAsync is used in preference to IsOK; with neither set, the check passes.
            /// </summary>
            public async Task<bool> CheckAsync(EdgeOCRCluster cluster)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                EdgeOCRCluster = cluster;
                var isValid = true;
                if(IsOKAsync != null)
                {
                    isValid = await IsOKAsync(this);
                }
                else if (IsOK != null)
                {
                    isValid = IsOK(this);
                }
                Mouse.OverrideCursor = null;
                var isValidOrConfirmed = isValid;
                if (!isValid)
                {
                    isValidOrConfirmed = ConfirmationForContinue(this);
                    if (isValidOrConfirmed)
                    {
                        ActionOnCorrection?.Invoke(this);
                    }
                }
                return isValidOrConfirmed;
            }
        }

        #endregion

        #region 設定のインポート

        /// <summary>
        /// Exceptions from the import are caught here, so they do not leave the command handler.
        /// </summary>
        public ICommand Import => new DelegateCommand()
        {
            ExecuteHandler = async args =>
            {
                try
                {
                    await _importReadingSettingsAsync();
                }
                catch (Exception ex)
                {
                }
            }
        };

        /// <summary>
        /// 背景画像がPNG/JPEGか
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        private static bool IsPngOrJpeg(BGImageFormat format) => BGImageFormat.Png == format || BGImageFormat.Jpeg == format;

        /// <summary>
        /// Synchronous form of the import; it follows the same steps as
        /// _importReadingSettingsAsync.
        /// </summary>
        private void _importReadingSettings()
        {
            var openFile = new OpenFileDialog();
            openFile.DefaultExt = "*.xml";
            openFile.Filter = DialogFilterXML;
            openFile.RestoreDirectory = true;
            openFile.Title = CommonObjects.LanguageFile.ExcelMessage14;
            Exception exception = null;
            if (openFile.ShowDialog() == true)
            {
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    _loadSetting(openFile.FileName);
                    Mouse.OverrideCursor = null;
                    if (!_checkImportedCluster(clusterRestored))
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                    Log.Exception("EdgeOCR_ScanSetting_Import", ex);
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
                if (exception != null)
                {
                    MessageBox.Error(CommonResource.CouldNotOpenFile, exception);
                    return;
                }
                _setImportSetting();
                MessageBox.Info(CommonResource.SettingsImported);
            }
        }
        /// <summary>
        /// Lets the user pick a file, loads it into clusterRestored and runs the checks. A declined
        /// check returns without changing the screen, and finally still resets the cursor. An
        /// exception during loading or checking is logged and reported, and nothing is applied.
        /// Only when every check passed or was accepted does _setImportSetting replace the rows,
        /// master and image.
        /// </summary>
        private async Task _importReadingSettingsAsync()
        {
            var openFile = new OpenFileDialog();
            openFile.DefaultExt = "*.xml";
            openFile.Filter = DialogFilterXML;
            openFile.RestoreDirectory = true;
            openFile.Title = CommonObjects.LanguageFile.ExcelMessage14;
            Exception exception = null;
            if (openFile.ShowDialog() == true)
            {
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    _loadSetting(openFile.FileName);
                    Mouse.OverrideCursor = null;
                    if (!await _checkImportedClusterAsync(clusterRestored))
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                    Log.Exception("EdgeOCR_ScanSetting_Import", ex);
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
                if (exception != null)
                {
                    MessageBox.Error(CommonResource.CouldNotOpenFile, exception);
                    return;
                }
                _setImportSetting();
                MessageBox.Info(CommonResource.SettingsImported);
            }
        }

        /// <summary>
        /// Runs the checks in list order and stops at the first one the user declined; true means
        /// the cluster can be applied.
        /// </summary>
        public bool _checkImportedCluster(EdgeOCRCluster clusterRestored)
        {
            if (_checkerList == null)
            {
                _checkerList = GetCheckerList();
            }
            CheckerForImportedCluster ngItem = null;
            foreach (var checker in _checkerList)
            {
                if (!checker.Check(clusterRestored))
                {
                    ngItem = checker;
                    break;
                }
            }
            return ngItem == null;
        }

        /// <summary>
        /// Async form of the same loop; each check can await a service call.
        /// </summary>
        public async Task<bool> _checkImportedClusterAsync(EdgeOCRCluster clusterRestored)
        {
            if (_checkerList == null)
            {
                _checkerList = GetCheckerList();
            }
            CheckerForImportedCluster ngItem = null;
            foreach (var checker in _checkerList)
            {
                if (!await checker.CheckAsync(clusterRestored))
                {
                    ngItem = checker;
                    break;
                }
            }
            return ngItem == null;
        }

        /// <summary>
        /// Order matters: XML presence comes first, then reading mode, categories, background image
        /// and master list. The reading-mode check reads this instance's ReadingMode, which is why
        /// the list is built per instance while the other checks are shared statics. A reading-mode
        /// mismatch cannot be accepted by the user.
        /// </summary>
        private List<CheckerForImportedCluster> GetCheckerList()
        {
            return new()
            {
                _CheckerVaildXML,
                new(){
                    IsOK = checker => ReadingMode == checker.EdgeOCRCluster.ReadingMode,
                    ConfirmationForContinue = checker =>
                    {
                        MessageBox.Error(string.Format(ConMasDesigner.Domain.ValueDefinitions.CommonResource.ReadingModeInconsistent, checker.EdgeOCRCluster.ReadingMode.GetString()));
                        return false;
                    }
                },
                _CheckerValidReadingCategory,
                _CheckerValidBackgroundImage,
                new CheckerForImportedCluster{
                    IsOKAsync = async checker =>
                    {
                        // A cluster without a master id passes. Otherwise the master list for that
                        // id is fetched and must contain it; if the user continues, the id and
                        // name are cleared.
                        if (!checker.EdgeOCRCluster.MasterTableId.HasValue)
                        {
                            return true;
                        }
                        var masterId = checker.EdgeOCRCluster.MasterTableId.Value;
                        var masterXml = await MasterInfoService.GetMasterListXmlAsync(masterId);
                        MasterInfoData data = new MasterInfoData();
                        XElementMapper.ToObject(data, masterXml);
                        return data.Masters.FirstOrDefault(m => m.MasterId == masterId) != null;
                    },
                    ConfirmationForContinue = checker =>
                    {
                        return MessageBox.OkCancel(ConMasDesigner.Domain.ValueDefinitions.CommonResource.CustomMasterDoesNotExist).Ok;
                    },
                    ActionOnCorrection = checker =>
                    {
                        checker.EdgeOCRCluster.MasterTableId = null;
                        checker.EdgeOCRCluster.MasterTableName = string.Empty;
                    }
                }
            };

        }

        /// <summary>
        /// 設定リストを取得
        /// </summary>
        /// <param name="fileName"></param>
        private void _loadSetting(string fileName)
        {
            // Maps the file's root element into an EdgeOCRSetting and keeps its first cluster, or
            // null when there is none, which the XML check rejects. The current cluster from
            // ParamModel is kept too, to receive the image later.
            var xDocument = XDocument.Load(fileName);
            var root = xDocument.Root;
            var setting = new EdgeOCRSetting();
            XElementMapper.ToObject(setting, root);
            this.edgeOcrCluster = ParamModel.EdgeOCRClusterSetting;
            this.clusterRestored = setting.EdgeOcrClusters.FirstOrDefault();
        }

        /// <summary>
        /// 読取条件一覧に設定する
        /// </summary>
        private void _setImportSetting()
        {
            // The restored image bytes go into ParamModel's cluster.
            edgeOcrCluster.BackgroundImage = clusterRestored.BackgroundImage;
            // Date rules are not taken from the file; export strips them as well.
            foreach (var area in clusterRestored.Areas)
            {
                area.DateDetermination = null;
            }

            // The new rows replace the list and must be wired up again.
            ConditionRows = new ObservableCollection<ReadingConditionRow>(clusterRestored.Areas.ToReadingConditionRows());
            foreach (var row in ConditionRows)
            {
                SetHandlerToRow(row);
            }
            OnPropertyChanged("Conditions");
            OnPropertyChanged("Export");

            // Set after the rows exist, because the setter updates DictionarySelected on each row.
            SelectedMasterId = clusterRestored.MasterTableId;
            SelectedMasterName = clusterRestored.MasterTableName;
            OnPropertyChanged("SelectedMasterInfo");
            // Setting the image recomputes WidthRatio from its pixels, so the ratio from the file
            // is assigned last and overrides it.
            RestoreBackgroundImage(clusterRestored.BackgroundImage);
            OnPropertyChanged("Count");
            WidthRatio = clusterRestored.WidthRatio;
        }

        #endregion

        #region 設定のエクスポート

        public ICommand Export => new DelegateCommand()
        {
            CanExecuteHandler = args =>
            {
                // Needs at least one non-evidence area and no pending error message; the Message
                // setter notifies Export for this reason.
                return AreaRowsExceptEvidenceImage.Count() > 0
                        && string.IsNullOrEmpty(Message);
            },
            ExecuteHandler = args =>
            {
                _exportReadingSettings();
            }
        };

        /// <summary>
        /// 画面上の現在値をXMLファイルに出力する
        /// </summary>
        private void _exportReadingSettings()
        {
            // The document is built before the save dialog opens; null means building failed and
            // the error has already been shown.
            XDocument document = null;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                document = _getSettingsToExport();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
            if (document == null)
            {
                return;
            }

            var saveFile = new SaveFileDialog();
            saveFile.Filter = DialogFilterXML;
            saveFile.Title = CommonObjects.LanguageFile.ExcelMessage14;
            saveFile.RestoreDirectory = true;
            Exception exception = null;
            if (saveFile.ShowDialog() == true)
            {
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    document.Save(saveFile.FileName);
                }
                catch (Exception ex)
                {
                    exception = ex;
                    Log.Exception("EdgeOCR_ScanSetting_Export", ex);
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
                if (exception != null)
                {
                    MessageBox.Error(CommonResource.ExportFailed, exception);
                    return;
                }
                MessageBox.Info(CommonResource.SettingsExported);
            }
        }

        /// <summary>
        /// Builds the XML from a deep copy of ParamModel's cluster, so the shared setting is not
        /// altered. The areas exclude evidence images and are deep-copied, so clearing their date
        /// rules leaves the screen rows intact; date rules on barcode parts are cleared as well.
        /// The mappingSettings element is removed from the serialized document before it is
        /// returned.
        /// </summary>
        private XDocument _getSettingsToExport()
        {
            try
            {
                var cluster = ParamModel.EdgeOCRClusterSetting.DeepCopy();
                WritebackBGImageToSetting(cluster);
                var areas = AreaRowsExceptEvidenceImage.ToAreas().ToArray().Select(area => area.DeepCopy()).ToArray();
                foreach (var a in areas)
                {
                    a.DateDetermination = null;
                    if (a.ReadingCategory.IsBarcode() && a.DivideValue != null && a.DivideValue.TargetData.Count > 0)
                    {
                        foreach (var devicemask in a.DivideValue.TargetData)
                        {
                            devicemask.DateDetermination = null;
                        }
                    }
                }
                cluster.Areas = areas;
                cluster.MasterTableId = SelectedMasterId;
                cluster.MasterTableName = SelectedMasterName;
                cluster.WidthRatio = WidthRatio;
                var setting = new EdgeOCRSetting
                {
                    EdgeOcrClusters = new List<EdgeOCRCluster> { cluster }
                };
                setting.RemoveEmptyDivideSetting();
                var root = new XElement("edgeOcrSetting");
                XElementMapper.ToXElement(setting, root);
                var document = new XDocument(root);
                document.XPathSelectElement("edgeOcrSetting/edgeOcrClusters/cluster/mappingSettings").Remove();
                return document;
            }
            catch (Exception ex)
            {
                MessageBox.Error(CommonResource.FailedToGetSettingValue, ex);
                Log.Exception(MethodBase.GetCurrentMethod().Name, ex);
            }
            return null;
        }

        #endregion

        #region OK

        /// <summary>
        /// Any validation error blocks closing. In rectangle mode the canvas rectangle positions
        /// are copied back into the area rows before WindowResult is set.
        /// </summary>
        public ICommand OK => new DelegateCommand()
        {
            ExecuteHandler = args =>
            {
                if (HasErrors)
                {
                    MessageBox.Error(GetAllErrorMessages());
                    return;
                }

                if (ReadingMode == ReadingMode.FixedArea)
                {
                    AreaRows.SetRectsToConditions(CanvasElements.OfType<CanvasChild.Rect>());
                }

                WindowResult = true;
                ViewService.CloseWindow(args);
            }
        };

        /// <summary>
        /// Messages are separated by a blank line.
        /// </summary>
        private string GetAllErrorMessages()
        {
            return string.Join(Environment.NewLine + Environment.NewLine, GetErrorMessages());
        }

        public IEnumerable<ReadingConditionRow> AreaRowsExceptEvidenceImage => AreaRows.Where(r => !(r.ReadingCategory == ReadingCategory.EvidenceImage));

        /// <summary>
        /// Example: three areas in rectangle mode give text ending in " : 3/30"; single-row mode
        /// shows a limit of 1.
        /// </summary>
        public string Count => $"{CommonResource.NumOfReadingConditions} : {AreaRowsExceptEvidenceImage.Count()}/{MaxOfRows}";

        private int MaxOfRows => (ReadingMode == ReadingMode.SingleScan) ? 1 : 30;

        public bool Caution
        {
            get => _caution;
            set
            {
                if (!value.Equals(_caution))
                {
                    _caution = value;
                    OnPropertyChanged("Caution");
                }
            }
        }

        /// <summary>
        /// Also notifies Export, whose CanExecute requires an empty message.
        /// </summary>
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged("Message");
                OnPropertyChanged("Export");
            }
        }

        /// <summary>
        /// Raises the names of the commands that depend on the selection so that their bound
        /// buttons query CanExecute again, then selects the matching canvas rectangle.
        /// </summary>
        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
                OnPropertyChanged("DeleteCondition");
                OnPropertyChanged("MoveUp");
                OnPropertyChanged("MoveDown");
                OnPropertyChanged("Fix");
                OnPropertyChanged("DeleteCondition");

                SelectRect();
            }
        }

        /// <summary>
        /// In rectangle mode the rectangle with the row's ID, or its parent's ID for a component,
        /// is selected only if it is not already selected, which avoids a loop with
        /// Rect_PropertyChanged. A null selection clears all rectangles.
        /// </summary>
        private void SelectRect()
        {
            var condition = _selectedItem as ReadingCondition;
            var readingComponentRow = _selectedItem as BarcodeComponentRow;
            if (readingComponentRow != null)
            {
                condition = readingComponentRow.ParentRow;
            }
            if (condition != null && ReadingMode == ReadingMode.FixedArea)
            {
                var rects = CanvasElements.OfType<CanvasChild.Rect>();
                if (rects != null && rects.Any())
                {
                    var rect = rects.FirstOrDefault(r => r.ReadingConditionId == condition.ID);
                    if (rect != null)
                    {
                        if (!rect.IsSelected)
                        {
                            rect.IsSelected = true;
                            SelectedRectIsFixed = rect.Fixed;
                        }
                    }
                }
            }
            if (SelectedItem == null)
            {
                foreach (var c in CanvasElements)
                {
                    var r = c as CanvasChild.Rect;
                    if (r != null)
                    {
                        r.IsSelected = false;
                    }
                }
            }
        }

        public bool SelectedRectIsFixed
        {
            get => _selectedRectIsFixed;
            set
            {
                if (!value.Equals(_selectedRectIsFixed))
                {
                    _selectedRectIsFixed = value;
                    OnPropertyChanged("SelectedRectIsFixed");
                    OnPropertyChanged("PinType");
                }
            }
        }

        /// <summary>
        /// An unpinned rectangle shows the Unpinning pin icon.
        /// </summary>
        public PinIconType PinType => (SelectedRectIsFixed == false) ? PinIconType.Unpinning : PinIconType.Pinning;

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        #endregion

        #region 出力先が特定マスター

        public ICommand SelectDictionary => new DelegateCommand()
        {
            ExecuteHandler = _openSelectDictionaryWindow
        };

        public string SelectedMasterInfo => SelectedMasterId.HasValue ? $"ID{SelectedMasterId}: {SelectedMasterName}" : string.Empty;

        /// <summary>
        /// Each change sets DictionarySelected on all rows; AddCondition gives new rows the same
        /// flag.
        /// </summary>
        public int? SelectedMasterId
        {
            get => _selectedMasterId;
            set
            {
                _selectedMasterId = value;
                SwitchEnableUsingDictionaryToRow(_selectedMasterId.HasValue);
                OnPropertyChanged("SelectedMasterId");
            }
        }

        private void SwitchEnableUsingDictionaryToRow(bool enabled)
        {
            foreach (var row in ConditionRows)
            {
                row.DictionarySelected = enabled;
            }
        }

        public string SelectedMasterName { get; set; }

        /// <summary>
        /// The previous dialog view model is passed on so the dialog can restore its state, and the
        /// current master id is preselected. On confirmation the dialog model is kept for next
        /// time, and an empty selection clears the master.
        /// </summary>
        private void _openSelectDictionaryWindow(object args)
        {
            var vmNew = new SelectDictionaryWindowViewModel(_selectDictionaryVm);
            vmNew.PreviousMasterId = SelectedMasterId;
            if (vmNew.MasterInfoService == null && MasterInfoService != null)
            {
                vmNew.MasterInfoService = MasterInfoService;
            }
            ViewService.OpenWindow("SelectDictionaryWindow", vmNew, () =>
            {
                this._selectDictionaryVm = vmNew;
                this.SelectedMasterId = vmNew.SelectedRow?.MasterId;
                this.SelectedMasterName = vmNew.SelectedRow?.MasterName;
                OnPropertyChanged("SelectedMasterInfo");
            }, args);
        }

        public MasterInfoService MasterInfoService { get; set; }

        #endregion

        #region Canvasで読取条件設定

        public BGImageFormat ImageFormat { get; set; }

        /// <summary>
        /// Accepts only PNG and JPEG. The image is first shrunk so its long side is at most 2500
        /// pixels, then rejected if its short side is under 100. Example: 4000x150 is scaled by
        /// 0.625 to 2500x about 94 and rejected, while 5000x3000 becomes 2500x1500 and is used.
        /// </summary>
        public ICommand ImportBackgroundImage => new DelegateCommand()
        {
            ExecuteHandler = args =>
            {
                var openFile = new OpenFileDialog();
                // Default file extension
                openFile.DefaultExt = "*.png";
                // Filter files by extension
                openFile.Filter = "Image Files(*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg";

                if (openFile.ShowDialog() == true)
                {
                    string fileName = openFile.FileName;
                    ImageFormat = fileName.IdentifyImageFormat();
                    if (ImageFormat == BGImageFormat.Png || ImageFormat == BGImageFormat.Jpeg)
                    {
                        try
                        {
                            var bitmap = fileName.FromFile().BytesToImageSource();
                            bitmap = AdjustImage(bitmap, bitmap.PixelWidth, bitmap.PixelHeight, ImageFormat);
                            if (Math.Min(bitmap.PixelWidth, bitmap.PixelHeight) >= minPixelsOfShortSide)
                            {
                                BackgroundImage = new CanvasChild.Image(bitmap);
                            }
                            else
                            {
                                MessageBox.Error(string.Format(CommonResource.ImageSizeWillBeResized, maxPixelsOfLongSide, minPixelsOfShortSide));
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.Error(CommonResource.FailToLoadImage);
                        }
                    }
                    else
                    {
                        MessageBox.Error(CommonResource.UnsupportedImageFormat);
                    }
                }
            }
        };

        /// <summary>
        /// Null, empty or unreadable bytes set BackgroundImage to null, which resets the sizes and
        /// WidthRatio.
        /// </summary>
        public void RestoreBackgroundImage(byte[] backgroundImage)
        {
            var image = default(CanvasChild.Image);
            if (backgroundImage != null && backgroundImage.Length != 0)
            {
                var img = backgroundImage.BytesToImageSource();
                if (img != null)
                {
                    image = new CanvasChild.Image(img);
                }
            }
            BackgroundImage = image;
        }

        private const int minPixelsOfShortSide = 100;
        private const int maxPixelsOfLongSide = 2500;
        /// <summary>
        /// Only shrinks: the ratio brings the long side down to 2500 pixels, and the encoder
        /// follows the source format.
        /// </summary>
        private static BitmapImage AdjustImage(BitmapImage img, int w, int h, BGImageFormat format)
        {
            var longSide = Math.Max(w, h);
            if (maxPixelsOfLongSide < longSide)
            {
                var ratio = 1.0d * maxPixelsOfLongSide / longSide;
                img = format == BGImageFormat.Png ? img.ScaleBitmap<PngBitmapEncoder>(ratio) : img.ScaleBitmap<JpegBitmapEncoder>(ratio);
            }
            return img;
        }

        /// <summary>
        /// 条件設定一覧の情報をもとに、表示されているrectをUpdateする
        /// </summary>
        private void UpdateCanvasElements()
        {
            // CanvasElements[0] always holds the background image, which may be null. Rectangles,
            // each with a handler, are added for non-evidence areas that lack one and removed when
            // their ID matches no area. The removals are gathered first because the list cannot
            // change while it is being enumerated.
            if (!CanvasElements.Any())
            {
                CanvasElements.Add(BackgroundImage);
            }
            else
            {
                CanvasElements[0] = BackgroundImage;
            }

            var rects = CanvasElements.OfType<CanvasChild.Rect>();

            //Elementsに存在しないrectを追加する
            foreach (var condition in AreaRows)
            {
                if (condition.ReadingCategory != ReadingCategory.EvidenceImage 
                    && !rects.Any(r => r.ReadingConditionId == condition.ID))
                {
                    var rect = condition.FromCondition();
                    rect.PropertyChanged += Rect_PropertyChanged;
                    CanvasElements.Add(rect);
                }
            }

            var removes = new List<CanvasChild>();
            foreach (var canvasRect in rects)
            {
                if (!AreaRows.Any(c => c.ID == canvasRect.ReadingConditionId))
                {
                    removes.Add(canvasRect);
                }
            }
            foreach (var canvasRect in removes)
            {
                CanvasElements.Remove(canvasRect);
            }
        }

        /// <summary>
        /// Keeps a single rectangle selected and mirrors it into the list: the others are
        /// deselected, the pin state is copied, and SelectedItem is set only when it differs, which
        /// avoids feedback with SelectRect.
        /// </summary>
        private void Rect_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                var r = sender as CanvasChild.Rect;
                if (r.IsSelected == false)
                {
                    return;
                }
                SelectedRectIsFixed = r.Fixed;
                foreach (var c in CanvasElements)
                {
                    var otherR = c as CanvasChild.Rect;
                    if (otherR != null && otherR != r)
                    {
                        otherR.IsSelected = false;
                    }
                }
                foreach (var condition in AreaRows)
                {
                    if (condition.ID == r.ReadingConditionId)
                    {
                        if (SelectedItem != condition)
                        {
                            SelectedItem = condition;
                        }
                        return;
                    }
                }
            }
        }

        public int ImageWidth
        {
            get => _imgWidth;
            set
            {
                if (!value.Equals(_imgWidth))
                {
                    _imgWidth = value;
                    OnPropertyChanged("ImageWidth");
                }
            }
        }
        public int ImageHeight
        {
            get => _imgHeight;
            set
            {
                if (!value.Equals(_imgHeight))
                {
                    _imgHeight = value;
                    OnPropertyChanged("ImageHeight");
                }
            }
        }
        public double ExponentOfScale
        {
            get => _exponentOfScale;
            set
            {
                _exponentOfScale = value;
                OnPropertyChanged("ExponentOfScale");
                OnPropertyChanged("Scale");
                OnPropertyChanged("CanvasWidth");
                OnPropertyChanged("CanvasHeight");
            }
        }

        /// <summary>
        /// Example: ExponentOfScale -1 gives Scale 0.5, so an image 2000 pixels wide is drawn 1000
        /// wide.
        /// </summary>
        public double Scale => Math.Pow(2, ExponentOfScale);
        public double CanvasWidth => ImageWidth * Scale;
        public double CanvasHeight => ImageHeight * Scale;
        /// <summary>
        /// Image width divided by height, so 2000x1000 gives 2.0; null when there is no image.
        /// </summary>
        public double? WidthRatio
        {
            get => _witdthRatio;
            set
            {
                if (!value.Equals(_witdthRatio))
                {
                    _witdthRatio = value;
                    OnPropertyChanged("WidthRatio");
                }
            }
        }

        /// <summary>
        /// Takes the pixel sizes from a BitmapImage source, fits the zoom to the viewport and sets
        /// WidthRatio; any other source keeps the previous sizes, and null resets them. Finally the
        /// canvas is rebuilt so that element 0 holds the new image.
        /// </summary>
        public CanvasChild BackgroundImage
        {
            get => _backgroundImage;
            set
            {
                _backgroundImage = value;

                if (_backgroundImage != null)
                {
                    var image = (_backgroundImage as CanvasChild.Image)?.ImageSrc as BitmapImage;
                    if (image != null)
                    {
                        ImageWidth = image.PixelWidth;
                        ImageHeight = image.PixelHeight;
                    }
                    _fit();
                    WidthRatio = (ImageHeight <= 0) ? null : (double?)(1.0d * ImageWidth / ImageHeight);
                }
                else
                {
                    ImageWidth = 0;
                    ImageHeight = 0;
                    WidthRatio = null;
                }

                OnPropertyChanged("BackgroundImage");
                OnPropertyChanged("Fit");
                OnPropertyChanged("OriginalSize");
                OnPropertyChanged("Fix");
                OnPropertyChanged("SliderEnabled");
                OnPropertyChanged("CanvasWidth");
                OnPropertyChanged("CanvasHeight");
                UpdateCanvasElements();
            }
        }

        /// <summary>
        /// 読取設定のリクエストに使用するbyte列を画面の表示から更新する
        /// </summary>
        public void WritebackBGImageToSetting(EdgeOCRCluster setting)
        {
            // Encodes the shown image into setting.BackgroundImage using ImageFormat, which
            // ImportBackgroundImage sets; without a BitmapImage the setting keeps its own bytes.
            var image = BackgroundImage as CanvasChild.Image;
            if (image != null && (image.ImageSrc != null))
            {
                var img = image.ImageSrc as BitmapImage;
                if (img != null)
                {
                    setting.BackgroundImage = img.ImageSourceToBytes(ImageFormat);
                }
            }
        }

        public bool SliderEnabled => BackgroundImage != null;
        public double SVWidth
        {
            get => _svWidth;
            set
            {
                _svWidth = value;
                OnPropertyChanged("SVWidth");
            }
        }
        public double SVHeight
        {
            get => _svHeight;
            set
            {
                _svHeight = value;
                OnPropertyChanged("SVHeight");
            }
        }

        /// <summary>
        /// Fits the image once, the first time the viewport gets a size, because _fit does nothing
        /// while SVWidth and SVHeight are zero.
        /// </summary>
        public ICommand ScrollViewerScrollChanged => new DelegateCommand
        {
            ExecuteHandler = args =>
            {
                var (width, height) = args.GetViewportSizeScrollViewer();
                var hadSize = false;
                if (SVWidth == 0 && SVHeight == 0 && width > 0 && height > 0)
                {
                    hadSize = true;
                }
                SVWidth = width;
                SVHeight = height;
                if (hadSize)
                {
                    _fit();
                }
            }
        };

        public ICommand Fit => new DelegateCommand
        {
            ExecuteHandler = args =>
            {
                _fit();
            },
            CanExecuteHandler = args =>
            {
                return BackgroundImage != null;
            }
        };

        /// <summary>
        /// Picks the zoom at which the whole image fits, clamps it to 0.1 to 10, and stores it as a
        /// base-2 exponent. Example: an 800x600 viewport and a 2000x1000 image give min(0.4, 0.6) =
        /// 0.4 and an exponent of about -1.32.
        /// </summary>
        private void _fit()
        {
            if (ImageWidth > 0 && ImageHeight > 0 && SVWidth > 0 && SVHeight > 0)
            {
                double zoom = Math.Min(SVWidth / ImageWidth, SVHeight / ImageHeight);
                zoom = Math.Max(0.1, zoom);
                zoom = Math.Min(10, zoom);
                ExponentOfScale = Math.Log(zoom, 2);
            }
        }

        public ICommand OriginalSize => new DelegateCommand
        {
            ExecuteHandler = args =>
            {
                // An exponent of 0 gives Scale 1, the image's own pixel size.
                ExponentOfScale = 0;
            },
            CanExecuteHandler = args =>
            {
                return BackgroundImage != null;
            }
        };

        /// <summary>
        /// Toggles the pin on the selected rectangle and mirrors it to SelectedRectIsFixed, which
        /// drives PinType.
        /// </summary>
        public ICommand Fix => new DelegateCommand
        {
            ExecuteHandler = args =>
            {
                var selectedRect = CanvasElements.OfType<CanvasChild.Rect>().FirstOrDefault(c => c.IsSelected);
                if (selectedRect == null)
                {
                    return;
                }
                selectedRect.Fixed = !selectedRect.Fixed;
                SelectedRectIsFixed = !SelectedRectIsFixed;
            },
            CanExecuteHandler = args =>
            {
                return SelectedItem != null
                        && BackgroundImage != null;
            }
        };

        #endregion
    }

}
#pragma warning restore CS1998 
