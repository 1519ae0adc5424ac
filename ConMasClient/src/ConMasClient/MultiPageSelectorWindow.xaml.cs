/*
 * Lets the user choose and order the pages of a form, then hands back resized copies of them. The
 * pages come from one of two sources: a paged image held in MultiPageImage, or a list of bitmaps
 * in SetPluralImages when PluralFileSet is true. Window_Loaded fills the thumbnail list, shows the
 * first page and suggests a pixel size. While the dialog is open, list clicks, deletions and
 * drag-and-drop change which page is shown and the order of the rows. The OK button validates the
 * inputs and fills Image with one resized bitmap per row, in list order. Callers must set the
 * source, reportType, ImageChangeMode and ReportName before the window loads, because
 * Window_Loaded reads them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ConMasClient.Common;
using Infragistics.Controls.Editors;
using LibConMas;
using ImageDb = LibConMas.ImageDb;
using LibConMas.Imaging;
using LibConMas.Utility;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;

namespace ConMasClient
{
    /// <summary>
    /// PdfSelectorWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MultiPageSelectorWindow : Window
    {
        #region [ビジネスロジック]
        #region Declaration
        /// <summary>
        /// Section name passed to Log.Exception by every handler here.
        /// </summary>
        public static readonly string Section = "MultiPageSelector";
        /// <summary>
        /// Paged source used when PluralFileSet is false. Pages are read by a zero-based index, and
        /// its stream is closed when the dialog ends.
        /// </summary>
        public IMultiPageImage MultiPageImage
        {
            get;
            set;
        }
        /// <summary>
        /// Bitmaps used as the source when PluralFileSet is true. They are filled by
        /// GetPluralImages or GetPdfImages, and a row's ImageIndex minus one indexes into this
        /// list.
        /// </summary>
        public List<BitmapImage> SetPluralImages
        {
            get;
            private set;
        }
        /// <summary>
        /// Result list that buttonOk_Click fills with resized pages, in the order the rows appear
        /// in the list.
        /// </summary>
        public List<BitmapImage> Image
        {
            get;
            private set;
        }
        public ImageDb.ReportType reportType
        {
            get;
            set;
        }
        /// <summary>
        /// Chooses the source for every page read: SetPluralImages when true, MultiPageImage when
        /// false.
        /// </summary>
        public Boolean PluralFileSet
        {
            get;
            set;
        }
        /// <summary>
        /// When true, the name field is hidden, name, size and page-count checks are skipped, and
        /// only the page in EditPage is returned.
        /// </summary>
        public Boolean ImageChangeMode
        {
            get;
            set;
        }
        public string ReportName
        {
            get;
            set;
        }
        /// <summary>
        /// Exposes EditPage, the one-based ImageIndex of the page currently shown, which is the
        /// page returned in ImageChangeMode.
        /// </summary>
        public int SelectPage
        {
            get
            {
                return EditPage;
            }
            set
            {
                EditPage = value;
            }
        }
        #endregion
        #region Private
        LanguageFile La = new LanguageFile();
        /// <summary>
        /// Filled with 1..Pages in Window_Loaded.
        /// </summary>
        List<int> pageItems = new List<int>();
        ConMasClient.Common.Progress progress = new ConMasClient.Common.Progress();
        /// <summary>
        /// Last pointer position relative to the window, kept so canvas_MouseMove can pan by the
        /// difference.
        /// </summary>
        private Point lastMousePosition;
        int EditPage;
        /// <summary>
        /// Upper limit on rows that buttonOk_Click accepts outside ImageChangeMode.
        /// </summary>
        int MaxPageCount = 50;
        /// <summary>
        /// List item under the last left press. PreviewMouseMove compares against it to start a
        /// drag, and the Drop handler uses it to find the dragged row.
        /// </summary>
        private ListBoxItem dragItem;
        private Point dragStartPos;
        /// <summary>
        /// Semi-transparent copy of the dragged item shown while a drag runs; it is null when no
        /// drag is in progress.
        /// </summary>
        private DragAdorner dragGhost;

        /// <summary>
        /// 描画平面を拡大するためのアドーナー
        /// </summary>
        private class DragAdorner : Adorner
        {
            /// <summary>
            /// Rectangle painted with a VisualBrush of the dragged element. It is the adorner's
            /// only visual child.
            /// </summary>
            protected UIElement _child;
            /// <summary>
            /// Point inside the dragged item where the press happened. The offsets subtract it so
            /// that this point stays under the cursor.
            /// </summary>
            protected double XCenter;
            protected double YCenter;
            private double _leftOffset;
            private double _topOffset;

            public DragAdorner(UIElement owner)
                : base(owner)
            {
            }
            /// <summary>
            /// Builds the ghost image at the size of the element's drawn bounds. Example: a press
            /// at (40,10) inside the item means a later cursor position of (100,200) in the list
            /// gives a translation of (60,190).
            /// </summary>
            public DragAdorner(UIElement owner, UIElement adornElement,
                double opacity, Point dragPos)
                : base(owner)
            {
                VisualBrush brush = new VisualBrush(adornElement);
                brush.Opacity = opacity;
                Rect r = VisualTreeHelper.GetDescendantBounds(adornElement);
                Rectangle rect = new Rectangle();
                rect.Width = r.Width;
                rect.Height = r.Height;
                XCenter = dragPos.X;
                YCenter = dragPos.Y;
                rect.Fill = brush;
                _child = rect;
            }
            public double LeftOffset
            {
                get
                {
                    return _leftOffset;
                }
                set
                {
                    // Stores the position of the ghost's left edge, not the raw cursor X, then
                    // asks the layer to redraw.
                    _leftOffset = value - this.XCenter;
                    this.UpdatePosition();
                }
            }
            public double TopOffset
            {
                get
                {
                    return this._topOffset;
                }
                set
                {
                    this._topOffset = value - this.YCenter;
                    this.UpdatePosition();
                }
            }
            /// <summary>
            /// AdornerLayer.Update re-queries GetDesiredTransform, which is how the new offsets
            /// take effect.
            /// </summary>
            private void UpdatePosition()
            {
                AdornerLayer adornerLayer =  this.Parent as AdornerLayer;
                if (adornerLayer != null)
                {
                    adornerLayer.Update(this.AdornedElement);
                }
            }
            protected override Visual GetVisualChild(int index)
            {
                return _child;
            }
            protected override int VisualChildrenCount
            {
                get { return 1; }
            }
            protected override Size MeasureOverride(Size finalSize)
            {
                this._child.Measure(finalSize);
                return this._child.DesiredSize;
            }
            protected override Size ArrangeOverride(Size finalSize)
            {
                this._child.Arrange(new Rect(this._child.DesiredSize));
                return finalSize;
            }
            /// <summary>
            /// Adds the drag translation after the layer's own transform, so the ghost follows the
            /// cursor over the adorned list.
            /// </summary>
            public override GeneralTransform GetDesiredTransform(
                GeneralTransform transform)
            {
                GeneralTransformGroup result = new GeneralTransformGroup();
                result.Children.Add(base.GetDesiredTransform(transform));
                result.Children.Add(new TranslateTransform(this._leftOffset,
                    this._topOffset));
                return result;
            }
        }

        /// <summary>
        /// カーソル情報を取得するためのクラス
        /// </summary>
        public static class CursorInfo
        {
            /// <summary>
            /// 座標構造体
            /// </summary>
            private struct POINT
            {
                /// <summary>
                /// Receives Win32 cursor coordinates through the P/Invoke calls below.
                /// </summary>
                public int X;
                public int Y;
            }

            /// <summary>
            /// 対象画面のカーソルの座標を取得する
            /// </summary>
            /// <param name="pt">座標格納用</param>
            [DllImport("User32.dll")]
            static extern void GetCursorPos(out POINT pt);

            /// <summary>
            /// 画面内の座標をスクリーン上の座標に変換する
            /// </summary>
            /// <param name="hwnd">座標格納用</param>
            /// <param name="pt">座標格納用</param>
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            static extern int ScreenToClient(IntPtr hwnd, ref POINT pt);

            /// <summary>
            /// 画面内のカーソルの現在位置を取得する
            /// </summary>
            /// <param name="v">座標取得対象</param>
            /// <returns></returns>
            public static Point GetNowPosition(Visual v)
            {
                // カーソルの座標を取得して、2次元の値を渡す
                POINT pt;
                GetCursorPos(out pt);
                ScreenToClient(((HwndSource)PresentationSource.
                    FromVisual(v)).Handle, ref pt);

                // カーソルの座標を返却
                return new Point(pt.X, pt.Y);
            }
        }
        #endregion
        #region PublicMethod
        public MultiPageSelectorWindow()
        {
            InitializeComponent();

            Image = new List<BitmapImage>();
            SetPluralImages = new List<BitmapImage>();
            PluralFileSet = false;

            ReflectLanguage();
        }

        /// <summary>
        /// Applies the localised texts from LanguageFile. The context menu's first item is the
        /// delete command.
        /// </summary>
        public void ReflectLanguage()
        {
            MultiPageWindow.Title = La.TitleMultiPageWindow;
            lblTitle.Content = La.LblTitleMultiPage;
            lblSheets.Content = La.LblSheetsMultiPage;
            lblZoomable.Content = La.LblZoomable;
            lblPixelSize.Content = La.LblPixelSize;
            btnMultiPageOk.Content = La.BtnMultiPageOk;
            btnMultiPageCancel.Content = La.BtnMultiPageCancel;

            var item = SheetsList.ContextMenu.Items[0] as MenuItem;
            item.Header = La.MenuItemMultiPageDelete;
        }
        #endregion
        #region PrivateMethod
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // Any exception while converting pages is logged and shown in a message. DialogResult
            // is then left unset, so the window stays open.
            try
            {
                // Name, size and page-count checks run only when registering, not when replacing a
                // single image.
                if (ImageChangeMode == false)
                {
                    if (txtReportName.Text == "")
                    {
                        Common.MessageBox.Error(La.MultiPageMessage1);
                        return;
                    }
                    if (xamNumericEditorSize.Text == "")
                    {
                        Common.MessageBox.Error(La.MultiPageMessage3);
                        return;
                    }
                    if (ImageChangeMode == false && SheetsList.Items.Count > MaxPageCount)
                    {
                        Common.MessageBox.Error(La.MultiPageMessage8);
                        return;
                    }
                }

                // The range check and the parse run in every mode. Empty or non-numeric text makes
                // int.Parse throw, which lands in the catch below.
                int PacsSize = 1800;
                try
                {
                    var paramSize = int.Parse(xamNumericEditorSize.Text);
                    // Accepts 100 to 1800 inclusive. For example, 50 and 2000 are rejected, while
                    // 1800 passes.
                    if (paramSize <  100 || 1800 < paramSize)
                    {
                        Common.MessageBox.Error("PixelSizeは100～1800の範囲で指定して下さい。");
                        return;
                    }

                    PacsSize = paramSize;
                }
                catch
                {
                    Common.MessageBox.Error("PixelSizeが不正です。");
                    return;
                }
                Image.Clear();
                if (PluralFileSet == false)
                {
                    if (ImageChangeMode == false)
                    {
                        // Walks the rows in displayed order. ImageIndex is the original one-based
                        // page number, so a reordered list returns its pages in the new order.
                        for (int i = 0; i < SheetsList.Items.Count; i++)
                        {
                            var item = SheetsList.Items[i] as ItemSheetRow;
                            // Resizes the page to fit inside a PacsSize square, then round-trips
                            // it through ConMasImage's request-data and Base64 form to get a
                            // BitmapImage.
                            using (var page = MultiPageImage.GetPage(item.ImageIndex - 1))
                            using (var src = page.ToBitmap())
                            using (var resized = ResizeImage(src, PacsSize, PacsSize))
                            {
                                BitmapImage rep1 = ConMasImage.FromBase64(ConMasImage.FromBitmap(resized).ToRequestData()).ToBitmapImage();
                                Image.Add(rep1);
                            }
                        }
                    }
                    else
                    {
                        // Only the page last shown (EditPage) is converted in replace mode.
                        using (var page = MultiPageImage.GetPage(EditPage - 1))
                        using (var src = page.ToBitmap())
                        using (var resized = ResizeImage(src, PacsSize, PacsSize))
                        {
                            BitmapImage rep1 = ConMasImage.FromBase64(ConMasImage.FromBitmap(resized).ToRequestData()).ToBitmapImage();
                            Image.Add(rep1);
                        }
                    }
                    ReportName = txtReportName.Text;

                    // Closes the page stream before returning. Window_Closing also closes it
                    // whenever the window ends while the paged source is in use.
                    MultiPageImage.streamClose();
                    this.DialogResult = true;
                }
                else
                {
                    if (ImageChangeMode == false)
                    {
                        for (int i = 0; i < SheetsList.Items.Count; i++)
                        {
                            var item = SheetsList.Items[i] as ItemSheetRow;
                            using (var src = BitmapConverter.BitmapImageToBitmap(SetPluralImages[item.ImageIndex - 1]))
                            using (var resized = ResizeImage(src, PacsSize, PacsSize))
                            {
                                BitmapImage rep1 = ConMasImage.FromBase64(ConMasImage.FromBitmap(resized).ToRequestData()).ToBitmapImage();
                                Image.Add(rep1);
                            }
                        }
                    }
                    else
                    {
                        // Takes the row whose ImageIndex is EditPage, then reads the bitmap
                        // through that row's ImageIndex.
                        var item = SheetsList.Items.Cast<ItemSheetRow>().First(r => r.ImageIndex == EditPage);
                        using (var src = BitmapConverter.BitmapImageToBitmap(SetPluralImages[item.ImageIndex - 1]))
                        using (var resized = ResizeImage(src, PacsSize, PacsSize))
                        {
                            BitmapImage rep1 = ConMasImage.FromBase64(ConMasImage.FromBitmap(resized).ToRequestData()).ToBitmapImage();
                            Image.Add(rep1);
                        }
                    }

                    ReportName = txtReportName.Text;
                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                Log.Exception(Section, ex);
                Common.MessageBox.Error(La.MultiPageMessage4, ex);
            }
        }
        /// <summary>
       /// 画像リサイズ
       /// </summary>
       /// <param name="image"></param>
       /// <param name="dw"></param>
       /// <param name="dh"></param>
       /// <returns></returns>
        public static System.Drawing.Bitmap ResizeImage(System.Drawing.Bitmap image,
            double dw, double dh)
        {
            double wk_scale;
            double wk_width = image.Width;
            double wk_height = image.Height;
            // 処理。
            if (dh / dw <= wk_height / wk_width)
            {
                wk_scale = dh / wk_height;
            }
            else
            {
                wk_scale = dw / wk_width;
            }

            // Truncating casts can make the result up to one pixel smaller than the exact scaled
            // size.
            int wk_destWidth = (int)(wk_width * wk_scale);
            int wk_destHeight = (int)(wk_height * wk_scale);
            var dst = new System.Drawing.Bitmap(wk_destWidth, wk_destHeight);
            using (var graphics = System.Drawing.Graphics.FromImage(dst))
            {
                graphics.InterpolationMode =
                    System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, dst.Width, dst.Height);
            }
            return dst;
        }
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Picks the largest zoom at which the whole image fits the view. Example: a 600x400 view
        /// and a 1200x1200 image give 0.5 by width, but 1200*0.5 = 600 exceeds 400, so 400/1200 ≈
        /// 0.33 is used.
        /// </summary>
        private void Fit()
        {
            try
            {
                var wk_ZoomMagni = borderView.ActualWidth / image.ActualWidth;
                if (borderView.ActualHeight < image.ActualHeight * wk_ZoomMagni)
                {
                    wk_ZoomMagni = borderView.ActualHeight / image.ActualHeight;
                }

                // The slider holds a converted zoom value, not a plain factor. ConvertBack maps
                // the factor onto the slider, and setting the slider then raises
                // ThumbValueChanged.
                xamNumericSliderZoom.Value = ScaleConverter.ConvertBack(wk_ZoomMagni);
                canvas.Offset = new Point(0,0);
            }
            catch (Exception ex)
            {
                Log.Exception(Section, ex);
            }
        }
        private void buttonFit_Click(object sender, RoutedEventArgs e)
        {
            this.Fit();
        }
        private void xamNumericSliderZoom_ThumbValueChanged(object sender, Infragistics.Controls.Editors.ThumbValueChangedEventArgs<double> e)
        {

            // Converts the slider value into the scale applied to the drawn shapes.
            double wk_valScale = ScaleConverter.Convert(e.NewValue);

            if (this.canvas == null)
            {
                return;
            }

            // 図形の拡大率設定
            foreach (var wk_item in this.canvas.Children)
            {
                var wk_flexRectangle = wk_item as FlexRectangle;
                if (wk_flexRectangle != null)
                {
                    wk_flexRectangle.Scale = wk_valScale;

                    // Text を含んだ FlexRectangle だった時の Text の拡大率設定
                    var wk_scaleTransFormText = wk_flexRectangle.TextLayoutTransform as ScaleTransform;
                    if (wk_scaleTransFormText != null)
                    {
                        // Counter-scales the text. At a shape scale of 2, the text transform
                        // becomes 0.5, so the text keeps its on-screen size.
                        var wk_textScale = 1d / wk_valScale;    // Text は拡大しない
                        wk_scaleTransFormText.ScaleX = wk_textScale;
                        wk_scaleTransFormText.ScaleY = wk_textScale;
                    }
                }
            }
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // One wheel notch (Delta 120) moves the slider by SmallChange, and a smaller Delta by
            // its share of it. The slider's range of -10 to 10 is set in the XAML.
            this.xamNumericSliderZoom.Value += (e.Delta / 120.0) * this.xamNumericSliderZoom.SmallChange;
            // Marks the event handled so the ScrollViewer does not also scroll.
            e.Handled = true;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Paged source: builds the list, and for a Book that is not in replace mode,
            // rejects a source with fewer than two pages.
            if (!PluralFileSet)
            {
                for (int i = 0; i < MultiPageImage.Pages; i++)
                {
                    pageItems.Add(i + 1);
                }
                if (reportType == ImageDb.ReportType.Book && 2 > MultiPageImage.Pages && ImageChangeMode == false)
                {//Bookで未編集の状態で(複数選択ダイアログが表示され)ファイルを１ページしか選択しなかった
                    Common.MessageBox.Error(La.MultiPageMessage2);
                    MultiPageImage.streamClose();
                    // Setting DialogResult closes the dialog as cancelled, and the error message
                    // has already been shown.
                    this.DialogResult = false;
                }
                else
                {
                    if (0 < MultiPageImage.Pages)
                    {
                        MovePage(1);
                    }
                    CreateSheetsLsit();
                    EditPage = 1;
                }

                // Suggests the longer side of the first page as the pixel size. Example: a
                // 2480x3508 page suggests 3508, which buttonOk_Click will then reject as above
                // 1800.
                var wk_image = MultiPageImage.GetPage(0).ToBitmap();
                int wk_size = 0;
                if (wk_image.Width >= wk_image.Height)
                {
                    wk_size = wk_image.Width;
                }
                else
                {
                    wk_size = wk_image.Height;
                }
                this.xamNumericEditorSize.Text = wk_size.ToString();
            }
            else
            {
                MovePage(1);
                CreateSheetsLsit();
                EditPage = 1;
                // The list source must hold at least one bitmap here, because both MovePage(1) and
                // this line read index 0.
                BitmapImage wk_image = SetPluralImages[0];

                int wk_size = 0;
                if (wk_image.PixelWidth >= wk_image.PixelHeight)
                {
                    wk_size = wk_image.PixelWidth;
                }
                else
                {
                    wk_size = wk_image.PixelHeight;
                }
                this.xamNumericEditorSize.Text = wk_size.ToString();
            }

            // In replace mode the name label and field are hidden, since no name is entered.
            if(ImageChangeMode)
            {//画像更新の場合はTitle表示しない為これでOK
                txtReportName.Visibility = System.Windows.Visibility.Hidden;
                lblTitle.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (reportType == ImageDb.ReportType.Set)
            {
                var label = La.TxtBookType;
            }
            else if (reportType == ImageDb.ReportType.Book)
            {
                var label =  La.TxtSetType;
            }
            else
            {
                var label =  La.TxtSheetType;
            }

            // Puts the caller's ReportName into the field, so an edit starts from the existing
            // name.
            txtReportName.Text = ReportName;
        }

        /// <summary>
        /// Shows the one-based page in the preview and resets panning to the top-left. For the
        /// paged source, the worker only schedules the work: both steps are invoked on the UI
        /// thread, so the page decode also runs there.
        /// </summary>
        private void MovePage(int page)
        {
            if (!PluralFileSet)
            {
                var work = new BackgroundWorker();
                work.DoWork += new DoWorkEventHandler((sender0, e0) =>
                {
                    BitmapImage wk_bit = null;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // The page object is disposed once it has been converted to a BitmapImage.
                        using (var con = MultiPageImage.GetPage(page - 1))
                        {
                            wk_bit = con.ToBitmapImage();
                        }
                    }));
                    // Sets the source at Background priority, which queues it behind pending input
                    // and layout work.
                    image.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
                        new Action(() =>
                        {
                            this.image.Source = wk_bit;
                            canvas.Offset = new Point(0, 0);
                        }));
                });
                work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((sender1, e1) =>
                {
                    // Exceptions thrown inside the invoked delegates reach the worker, and only a
                    // log entry is written for them.
                    if (e1.Error != null)
                    {
                        Log.Exception(Section, e1.Error);
                    }
                });
                work.RunWorkerAsync();
            }
            else
            {
                BitmapImage wk_bit = null;
                // The list source is indexed directly, so page must be between 1 and
                // SetPluralImages.Count.
                wk_bit = SetPluralImages[page-1];
                image.Source = wk_bit;
                canvas.Offset = new Point(0, 0);
            }
        }

        /// <summary>
        /// Pans while the middle button, or Ctrl with the left button, is held. The offset moves by
        /// the opposite of the pointer's motion since the last event.
        /// </summary>
        private void canvas_MouseMove(object sender, MouseEventArgs e)
        {
            Point position = e.GetPosition(this);
            if (e.MiddleButton == MouseButtonState.Pressed || (Keyboard.Modifiers == ModifierKeys.Control && e.LeftButton == MouseButtonState.Pressed))
            {
                canvas.Offset -= position - lastMousePosition;
            }
            // Updated on every move, even when not panning, so the first panning move does not
            // jump.
            lastMousePosition = position;
        }
        /// <summary>
        /// Rebuilds the rows from the source in its natural order. SheetNo is the displayed
        /// position and is renumbered after edits. ImageIndex is the one-based source page and
        /// never changes, so it is what buttonOk_Click and MovePage use. For the paged source,
        /// every page is decoded here for its thumbnail.
        /// </summary>
        private void CreateSheetsLsit()
        {
            ObservableCollection<ItemSheetRow> wk_itemList = new ObservableCollection<ItemSheetRow>();

            if (!PluralFileSet)
            {
                for (int i = 0; i < MultiPageImage.Pages; i++)
                {
                    BitmapImage wk_image = null;
                    using (var con = MultiPageImage.GetPage(i))
                    {
                        wk_image = con.ToBitmapImage();
                    }
                    ItemSheetRow wk_itemRow = new ItemSheetRow();
                    wk_itemRow.ImageIndex = i + 1;
                    wk_itemRow.SheetNo = i + 1;
                    wk_itemRow.ThumbnailSheet = wk_image;
                    wk_itemList.Add(wk_itemRow);
                }
            }
            else
            {
                int wk = 0;
                foreach (var reslult in SetPluralImages)
                {
                    ItemSheetRow wk_itemRow = new ItemSheetRow();
                    wk_itemRow.ImageIndex = wk + 1;
                    wk_itemRow.SheetNo = wk + 1;
                    wk_itemRow.ThumbnailSheet = reslult;
                    wk_itemList.Add(wk_itemRow);
                    wk++;
                }
            }
            SheetsList.ItemsSource = wk_itemList;
        }
        /// <summary>
        /// Shows the selected row's page and records its ImageIndex as EditPage. Nothing happens
        /// when no row is selected.
        /// </summary>
        void selectImage()
        {
            if (SheetsList.SelectedItems.Count == 1)
            {
                ItemSheetRow item = new ItemSheetRow();
                item = (ItemSheetRow)SheetsList.SelectedItems[0];
                EditPage = item.ImageIndex;
                MovePage(item.ImageIndex);
            }
        }
        private void SheetsList_MouseUp(object sender, MouseButtonEventArgs e)
        {
            selectImage();
        }

        /// <summary>
        /// Replaces the list source with one bitmap per file path. OnLoad caching reads each file
        /// completely at EndInit, so the file is not kept open afterwards.
        /// </summary>
        public void GetPluralImages(string[] fileNames)
        {
            this.SetPluralImages.Clear();
            foreach (var rep in fileNames)
            {
                BitmapImage Image = new BitmapImage();
                Image.BeginInit();
                Image.UriSource = new Uri(rep);
                Image.CacheOption = BitmapCacheOption.OnLoad;
                Image.EndInit();
                this.SetPluralImages.Add(Image);
            }
        }
        /// <summary>
        /// Replaces the list source with the given bitmaps. The same objects are stored, not
        /// copies.
        /// </summary>
        public void GetPdfImages(List<BitmapImage> ImageList)
        {
            this.SetPluralImages.Clear();
            foreach (var rep in ImageList)
            {
                SetPluralImages.Add(rep);
            }
        }
        #endregion

        #region DraggEvent
        /// <summary>
        /// Closes the page stream whichever way the window ends, including the close button.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!PluralFileSet)
            {
                MultiPageImage.streamClose();                
            }
        }
        #endregion
        #region [MenuEvent]
        /// <summary>
        /// Removes the selected row after confirmation. A Book outside replace mode must keep
        /// at least two rows; other cases must keep at least one.
        /// </summary>
        private void menuItemDeleteRecord_Click(object sender, RoutedEventArgs e)
        {
            if (SheetsList.SelectedItems.Count == 0)
            {
                return;
            }
            if (reportType == ImageDb.ReportType.Book && ImageChangeMode == false)
            {
                if (2 >= SheetsList.Items.Count)
                {
                    Common.MessageBox.Warning(La.MultiPageMessage5);
                    return;
                }
            }
            else
            {
                if (1 >= SheetsList.Items.Count)
                {
                    Common.MessageBox.Warning(La.MultiPageMessage5);
                    return;
                }
            }

            if (Common.MessageBox.YesNo(La.MultiPageMessage6).Yes == true)
            {
                // Builds a new collection from the current rows and binds it below in place of the
                // old one.
                var wk_itemList = new ObservableCollection<ItemSheetRow>();

                foreach (var wk_source in this.SheetsList.ItemsSource)
                {
                    wk_itemList.Add(wk_source as ItemSheetRow);
                }

                ItemSheetRow wk_item = new ItemSheetRow();
                wk_item = (ItemSheetRow)SheetsList.SelectedItems[0];
                int deleteIndex = SheetsList.SelectedIndex;

                wk_itemList.Remove(wk_item);

                // Renumbers SheetNo so the displayed numbers stay 1..n with no gap. ImageIndex
                // values are left as they were.
                for (int i = 0; i < wk_itemList.Count; i++)
                {
                    wk_itemList[i].SheetNo = i + 1;
                }
                SheetsList.ItemsSource = wk_itemList;

                // Keeps the selection at the same position, or moves it to the new last row.
                // Example: deleting position 2 of 3 leaves 2 rows, so position 1 is selected and
                // shown.
                if (!(deleteIndex < SheetsList.Items.Count))
                {
                    deleteIndex = SheetsList.Items.Count-1;
                }
                var itemOb = new ItemSheetRow();
                itemOb =  (ItemSheetRow)SheetsList.Items[deleteIndex];

                SheetsList.SelectedItem = itemOb;
                EditPage = itemOb.ImageIndex;
                MovePage(itemOb.ImageIndex);
            }
        }
        #endregion

        /// <summary>
        /// Remembers the pressed item and the press point inside it. PreviewMouseMove needs both to
        /// decide when a drag starts.
        /// </summary>
        private void listBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.dragItem = sender as ListBoxItem;
            dragStartPos = e.GetPosition(dragItem);
        }
        /// <summary>
        /// Called repeatedly during DoDragDrop. It moves the ghost to the cursor position measured
        /// from the list's top-left corner in window coordinates.
        /// </summary>
        private void listBoxItem_QueryContinueDrag(
            object sender, QueryContinueDragEventArgs e)
        {
            ListBox listBox = this.SheetsList;
            if (this.dragGhost != null)
            {
                Point pos = CursorInfo.GetNowPosition(this);
                Point p = this.PointFromScreen(
                    listBox.PointToScreen(new Point(0, 0)));
                this.dragGhost.LeftOffset = pos.X - p.X;
                this.dragGhost.TopOffset = pos.Y - p.Y;
            }
        }
        private void listBoxItem_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            ListBoxItem item = sender as ListBoxItem;
            // Starts a drag only once the pointer has moved past the system drag distance from the
            // press point, on the same item, and while no drag is in progress.
            if (e.LeftButton == MouseButtonState.Pressed &&
                this.dragGhost == null && this.dragItem == item)
            {
                Point position = e.GetPosition(item);
                if (Math.Abs(position.X - dragStartPos.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(position.Y - dragStartPos.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    ListBox listBox = this.SheetsList;
                    // 表示エリアからドラッグできるようにするため描画平面を拡大
                    listBox.AllowDrop = true;
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(listBox);
                    this.dragGhost = new DragAdorner(listBox, item, 0.5, dragStartPos);
                    layer.Add(this.dragGhost);
                    // DoDragDrop blocks until the drop or cancel happens. The lines after it then
                    // remove the ghost and reset the drag state.
                    DragDrop.DoDragDrop(item, item, DragDropEffects.Move);
                    layer.Remove(this.dragGhost);
                    this.dragGhost = null;
                    this.dragItem = null;
                    listBox.AllowDrop = false;
                }
            }
        }

        /// <summary>
        /// Moves the dragged row in front of the first row whose vertical midpoint lies below the
        /// drop point, or to the end if there is none. It rebinds a copied collection and renumbers
        /// SheetNo.
        /// </summary>
        private void listBoxItems_Drop(object sender, DragEventArgs drgevent)
        {
            // コントロールの表示領域取得
            ListBox listBox = this.SheetsList;
            Point dropPos = drgevent.GetPosition(listBox);
            var ts = drgevent.Data.GetData(typeof(ListBoxItem));
            int dragIndex = -1;

            ObservableCollection<ItemSheetRow> srcitems = new ObservableCollection<ItemSheetRow>();

            // Copies each row into a new ItemSheetRow, so the reorder below does not change the
            // row objects that are bound now.
            foreach (var wk_source in listBox.ItemsSource)
            {
                ItemSheetRow tmp =new ItemSheetRow();
                ItemSheetRow original = (ItemSheetRow)wk_source;
                tmp.SheetNo = original.SheetNo;
                tmp.ImageIndex = original.ImageIndex;
                tmp.ThumbnailSheet = original.ThumbnailSheet;
                srcitems.Add(tmp);
            }

            // Finds the dragged row by comparing each list item with the data item of the dragged
            // container.
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                if (listBox.Items[i] == dragItem.Content)
                {
                    dragIndex = i;
                    break;
                }
            }
            if (dragIndex < 0)
            {
                return;
            }

            // B.ドロップ先を決定する
            // 項目を全て取得して、ドロップ位置に応じた場所に挿入
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                // Rows whose container has not been generated return null and are skipped.
                ListBoxItem listBoxItem =
                    this.SheetsList.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (listBoxItem != null)
                {
                    // 表示域でのコントロールの座標を取得
                    Point itemPos = listBox.PointFromScreen(
                        listBoxItem.PointToScreen(new Point(0, listBoxItem.ActualHeight / 2)));
                    // ドロップ位置と現在位置を比較
                    if (dropPos.Y < itemPos.Y)
                    {
                        // 上半分ならカーソルの位置に挿入する
                        if (dragIndex < i)
                        {
                            i--;
                        }
                        var dragItem = srcitems[dragIndex];
                        // 元項目を削除してから、一つ前に挿入(取得した座標の出力にあわせて)
                        srcitems.Remove(dragItem);
                        srcitems.Insert(i, dragItem);
                        for (int j = 0; j < srcitems.Count; j++)
                        {
                            srcitems[j].SheetNo = j + 1;
                        }
                        this.SheetsList.ItemsSource = srcitems;
                        this.SheetsList.Items.Refresh();
                        // Returns after the first insertion, so the change to i never affects
                        // another pass of the loop.
                        return;
                    }
                }
            }

            // 下半分なら末尾に挿入
            var dragTtem = srcitems[dragIndex];
            srcitems.Remove(dragTtem);
            srcitems.Add(dragTtem);
            for (int j = 0; j < srcitems.Count; j++)
            {
                srcitems[j].SheetNo = j + 1;
            }
            this.SheetsList.ItemsSource = srcitems;
            this.SheetsList.Items.Refresh();
        }
        #endregion
    }
}
