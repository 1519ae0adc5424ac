/*
 * Shows a report page image on a zoomable canvas, with a progress overlay while it loads.
 * Window_Loaded starts a background worker. When the worker completes without error, RefreshImage
 * places TargetImage at the canvas origin at its pixel size; otherwise the error is shown.
 * TargetImage must therefore be set before the window loads. After that, the wheel drives the zoom
 * slider while the right button or Ctrl is held, and mouse moves pan the canvas while the middle
 * button or Ctrl is held.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ConMasClient
{
    /// <summary>
    /// Interaction logic for InputReportWindow.xaml
    /// </summary>
    public partial class InputReportWindow : Window
    {
        /// <summary>
        /// Category name passed to the exception log.
        /// </summary>
        public static readonly string Section = "InputReportWindow";

        public InputReportWindow()
        {
            InitializeComponent();
        }

        Common.Progress progress = new Common.Progress();

        /// <summary>
        /// Window-relative mouse position from the previous move event, used to compute pan
        /// distances.
        /// </summary>
        Point lastMousePosition;

        BitmapImage targetImage;
        public BitmapImage TargetImage
        {
            get { return targetImage; }
            set { targetImage = value; }
        }

        private void RefreshImage()
        {
            image.Source = TargetImage;

            Canvas.SetLeft(image, 0);
            Canvas.SetTop(image, 0);
            image.Width = TargetImage.PixelWidth;
            image.Height = TargetImage.PixelHeight;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Load();
        }

        private void Load()
        {

            var bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += (object sender, System.ComponentModel.DoWorkEventArgs e) =>
            {
                try
                {
                    var imgDba = Common.Global.Instance.ImageDb;
                    var app = Application.Current.Dispatcher;
                }
                catch (System.Exception ex)
                {
                    LibConMas.Log.Exception(Section, ex);
                    throw ex;
                }
            };
            bw.RunWorkerCompleted += (object lsender, System.ComponentModel.RunWorkerCompletedEventArgs le) =>
            {
                // The overlay is removed on both success and failure.
                progress.End();

                if (le.Error == null)
                {
                    RefreshImage();
                }
                else
                {
                    Common.MessageBox.Error("読み込みに失敗しました。", le.Error);
                }
            };
            progress.Start(gridRoot, "画像を読み込んでいます");
            bw.RunWorkerAsync();
        }

        private void xamNumericSliderZoom_ThumbValueChanged(object sender, Infragistics.Controls.Editors.ThumbValueChangedEventArgs<double> e)
        {
        }

        private void canvas_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed || Keyboard.Modifiers == ModifierKeys.Control)
            {
                // One standard wheel notch has a Delta of 120, so it moves the slider by one
                // SmallChange: from 1 to 1.1 with the markup's 0.1 step. Handling the preview
                // event keeps the ScrollViewer from scrolling as well.
                xamNumericSliderZoom.Value += e.Delta / 120.0 * xamNumericSliderZoom.SmallChange;
                e.Handled = true;
            }
        }

        private void canvas_MouseMove(object sender, MouseEventArgs e)
        {
            var mousePosition = e.GetPosition(this);

            if (e.MiddleButton == MouseButtonState.Pressed || Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Subtracting the movement makes the image follow the pointer: moving 10 pixels
                // right lowers Offset.X by 10.
                canvas.Offset -= mousePosition - lastMousePosition;
            }
            // This is updated on every move, even when not panning, so a drag starts without a
            // jump.
            lastMousePosition = mousePosition;
        }
    }
}
