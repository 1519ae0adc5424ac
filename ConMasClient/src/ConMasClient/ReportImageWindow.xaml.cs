/*
 * Displays a report's scanned image on a zoomable canvas and overlays a translucent rectangle for
 * each blank-form cluster, tagged with a Pair of its text record and a selection flag. Hovering
 * shows a cluster's name and text in the side boxes unless some rectangle is selected, and
 * clicking toggles selection and deselects the rest. Apply copies the edited text into the record
 * held in the text box's Tag. Save writes every applied record to the image database and closes
 * with DialogResult true. The view is built at idle after loading and is rebuilt when the original
 * image is fetched in the background.
 */
using Infragistics.Controls.Editors;
using LibConMas.ImageDb;
using LibConMas.Utility;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using ConMasClient.Common;

namespace ConMasClient
{
	/// <summary>
	/// Interaction logic for ReportImageWindow.xaml
	/// </summary>
	public partial class ReportImageWindow : Window
	{
		/// <summary>
		/// Holds one cluster's name, its current text and the two side text boxes; Updated marks
		/// text changed through Apply that Save must write.
		/// </summary>
		private class ClusterTextData
		{
			public string Name { get; set; }
			public string Text { get; set; }
			public TextBox ClusterTextBox { get; set; }
			public TextBox ClusterNameTextBox { get; set; }
			public Cluster Cluster { get; set; }

			public bool Updated { get; set; }
			public void Clear()
			{
				ClusterNameTextBox.Text = "";
				ClusterTextBox.Text = "";
			}

			/// <summary>
			/// Update also puts this record in the text box's Tag, which is how Apply later knows
			/// which cluster the edited text belongs to.
			/// </summary>
			public void Update()
			{
				if (ClusterNameTextBox != null)
					ClusterNameTextBox.Text = Name;
				if (ClusterTextBox != null) {
					ClusterTextBox.Text = Text;
					ClusterTextBox.Tag = this;
				}
			}
		}

		/// <summary>
		/// Window-relative pointer position from the previous canvas move, used to turn each move
		/// into a pan step.
		/// </summary>
		Point lastMousePosition;
		static readonly string Section = "ReportImageWindow";

		Progress progress = new Progress();
		/// <summary>
		/// Starts at 1 by 1 so Fit never divides by zero before an image is loaded.
		/// </summary>
		Size imageSize = new Size(1, 1);

		public ReportImageWindow()
		{
			this.InitializeComponent();
		}

		public LibConMas.ImageDb.BlankReport BlankReport { get; set; }
		public ConMasClient.Data.Report Report { get; set; }
		Rectangle PointedRectangle { get; set; }

		/// <summary>
		/// Every call rebuilds the rectangles and their records from Report.Clusters, so Updated
		/// flags and selection from an earlier image are not carried over.
		/// </summary>
		private void RefreshImage(BitmapImage targetImage)
		{
			image.Source = targetImage;
			image.Width = targetImage.PixelWidth;
			image.Height = targetImage.PixelHeight;
			var width = image.Width;
			var height = image.Height;

			imageSize.Width = width;
			imageSize.Height = height;

			// Walks backwards so that removing a rectangle does not shift the indices still to be
			// visited; the image itself stays.
			for (int i = canvas.Children.Count - 1; 0 <= i; i--) {
				if (canvas.Children[i] is Rectangle)
					canvas.Children.RemoveAt(i);
			}
			Canvas.SetLeft(image, 0);
			Canvas.SetTop(image, 0);

			var config = Config.Instance;
			foreach (var blankCluster in BlankReport.Clusters) {
				// Blank clusters whose Index lies beyond the report's cluster array, or whose slot
				// the report left empty, get no rectangle.
				if (Report.Clusters.Length <= blankCluster.Index || Report.Clusters[blankCluster.Index] == null)
					continue;
				var cluster = Report.Clusters[blankCluster.Index];
				
				var r = new Rectangle();
				r.Fill = config.StandardClusterColor;
				r.VerticalAlignment = VerticalAlignment.Stretch;
				r.HorizontalAlignment = HorizontalAlignment.Stretch;
				r.Opacity = 0.3;
				// Stored line breaks become newlines and surrounding whitespace is trimmed before
				// the text is offered for editing.
				string text = cluster.Text.Replace(ImageDb.ReturnText, "\n").Trim();
				if (text != "")
					r.ToolTip = text;
				r.Cursor = Cursors.Hand;
				var clusterTextData = new ClusterTextData()
				{
					Name = blankCluster.Name,
					Text = text,
					Cluster = cluster,
				};
				clusterTextData.ClusterTextBox = textBoxAnalyzed;
				clusterTextData.ClusterNameTextBox = textBoxClusterName;
				r.Tag = new Pair<ClusterTextData, bool>(clusterTextData, false);
				r.ToolTip = string.Format("[ID:{0}] {1}", blankCluster.Index, blankCluster.Name);
				image.Tag = false;

				// Cluster bounds are fractions of the image, scaled here to pixels: on a
				// 2000-pixel-wide image, Left 0.1 and Right 0.35 give X 200 and width 500.
				var t = new Point(width * cluster.Left, height * cluster.Top);
				var s = new Size(width * (cluster.Right - cluster.Left), height * (cluster.Bottom - cluster.Top));
				r.Width = s.Width;
				r.Height = s.Height;
				canvas.Children.Add(r);
				Canvas.SetLeft(r, t.X);
				Canvas.SetTop(r, t.Y);

				r.MouseEnter += r_MouseEnter;
				r.MouseLeave += r_MouseLeave;
				r.PreviewMouseDown += r_PreviewMouseDown;
			}
			UpdateStatus();
		}

		/// <summary>
		/// Returns true when any rectangle on the canvas has its selection flag set, including the
		/// one passed in.
		/// </summary>
		private bool IsReportViewSelected(Rectangle rectangle)
		{
			foreach (var e in canvas.Children) {
				var r = e as Rectangle;
				if (r != null) {
					var d = r.Tag as Pair<ClusterTextData, bool>;
					if (d != null) {
						if (d.Second == true) {
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Clears the flag and colour of every other rectangle so that at most one stays selected.
		/// </summary>
		private void ResetReportClusterSelection(Rectangle rectangle)
		{
			foreach (var e in canvas.Children) {
				var r = e as Rectangle;
				if (r == null || r == rectangle)
					continue;
				var d = r.Tag as Pair<ClusterTextData, bool>;
				if (d != null) {
					d.Second = false;
					r.Fill = Config.Instance.StandardClusterColor;
				}
			}
		}

		private void r_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed) {
				var rectangle = sender as Rectangle;
				if (rectangle != null) {
					var tag = rectangle.Tag as Pair<ClusterTextData, bool>;
					if (tag != null) {
						// A click toggles selection; a newly selected rectangle shows its text,
						// while deselecting leaves the boxes as they are.
						tag.Second = !tag.Second;
						if (tag.Second == true) {
							ResetReportClusterSelection(rectangle);
							// 記録しているテキストデータを適用
							tag.First.Update();
							// Update's text assignment fires TextChanged, which enables Apply, so
							// Apply is disabled again until the user edits.
							buttonApplyText.IsEnabled = false;
						}
						rectangle.Fill = tag.Second ? Config.Instance.SelectedClusterColor : Config.Instance.StandardClusterColor;
					}
				}
				e.Handled = true;
			}
		}

		private void r_MouseLeave(object sender, MouseEventArgs e)
		{
			var rectangle = sender as Rectangle;
			if (rectangle != null) {
				var tag = rectangle.Tag as Pair<ClusterTextData, bool>;
				if (tag != null) {
					if (tag.First != null) {
						// While a rectangle is selected, its text stays shown as the pointer moves
						// over other rectangles.
						if (IsReportViewSelected(rectangle) == false) {
							tag.First.Clear();
							buttonApplyText.IsEnabled = false;
						}
					}
				}
			}
			PointedRectangle = null;
		}

		private void r_MouseEnter(object sender, MouseEventArgs e)
		{
			var rectangle = sender as Rectangle;
			if (rectangle != null) {
				var tag = rectangle.Tag as Pair<ClusterTextData, bool>;
				if (tag != null) {
					if (tag.First != null) {
						if (IsReportViewSelected(rectangle) == false) {
							tag.First.Update();
							buttonApplyText.IsEnabled = false;
						}						
					}
				}
				PointedRectangle = rectangle;
			}
		}

		private void r_MouseMove(object sender, MouseEventArgs e)
		{
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			buttonSave.IsEnabled = false;
			buttonApplyText.IsEnabled = false;
			// A font that cannot be read leaves the default font in place instead of stopping the
			// load.
			try {
				var font = Config.Instance.TextViewFont;
				var fontFamily = new System.Windows.Media.FontFamily(font.Name);
				textBoxAnalyzed.FontFamily = fontFamily;
				textBoxAnalyzed.FontSize = font.Size;
				textBoxClusterName.FontFamily = fontFamily;
				textBoxClusterName.FontSize = font.Size;
			}
			catch {
			}

			// Deferred to ApplicationIdle priority, this runs after the window's pending layout
			// and rendering, then waits 450 ms on the UI thread before building the view.
			this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
				Thread.Sleep(450);
				RefreshImage(Report.LargeImage);
			}));
		}

		private void UpdateStatus()
		{
			if (labelZoomRatio != null) {
				var size = "";
				if (image != null)
					size = string.Format("{0}x{1}", image.Width, image.Height);
				labelZoomRatio.Content = string.Format("{0} {1}", size, ScaleConverter.Convert(xamNumericSliderZoom.Value).ToString("P0"));
			}
		}

		private void xamNumericSliderZoom_ThumbValueChanged(object sender, ThumbValueChangedEventArgs<double> e)
		{
			UpdateStatus();
		}

		private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			var ratio = ScaleConverter.Convert(xamNumericSliderZoom.Value);
			// Each notch (Delta 120) changes the zoom by 5 percent: ratio 1.0 with Delta 120
			// becomes 1.05, and a Delta of 60 changes it by half as much.
			ratio += (e.Delta / 120.0) * 0.05;
			xamNumericSliderZoom.Value = ScaleConverter.ConvertBack(ratio);
			e.Handled = true;
		}

		private void canvas_MouseMove(object sender, MouseEventArgs e)
		{
			var position = e.GetPosition(this);
			// Pans while the middle button or Control alone is held; lastMousePosition is updated
			// on every move, so each pan uses only the latest step.
			if (e.MiddleButton == MouseButtonState.Pressed || Keyboard.Modifiers == ModifierKeys.Control) {
				canvas.Offset -= (position - lastMousePosition);
			}
			lastMousePosition = position;
		}

		private void buttonUseOriginalImage_Click(object sender, RoutedEventArgs e)
		{
			BackgroundWorker backgroundWorker = new BackgroundWorker();
			// Runs on a worker thread; errors are logged and rethrown so that they reach
			// RunWorkerCompleted as Error.
			backgroundWorker.DoWork += (ksender, ke) => {
				try {
					var report = ke.Argument as ConMasClient.Data.Report;
					ke.Result = report.OriginalImage;
				}
				catch (Exception ex) {
					LibConMas.Log.Exception(Section, ex);
					throw ex;
				}
			};

			backgroundWorker.RunWorkerCompleted += (lsender, le) => {
				progress.End();
				if (le.Error == null) {
					RefreshImage(le.Result as BitmapImage);
					buttonUseOriginalImage.IsEnabled = false;
				} else {
					Common.MessageBox.Error(le.Error.Message);
				}
			};

			progress.Start(gridRoot, "画像を読み込んでいます");
			backgroundWorker.RunWorkerAsync(Report);
		}

		private void buttonCopyText_Click(object sender, RoutedEventArgs e)
		{
			Clipboard.SetText(textBoxAnalyzed.Text);
		}

		private void textBoxAnalyzed_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Fires for programmatic changes from Update too, which is why those callers disable
			// Apply afterwards.
			buttonApplyText.IsEnabled = true;
		}

		private void checkBoxWrap_Checked(object sender, RoutedEventArgs e)
		{
			textBoxAnalyzed.TextWrapping = System.Windows.TextWrapping.Wrap;
		}

		private void checkBoxWrap_Unchecked(object sender, RoutedEventArgs e)
		{
			textBoxAnalyzed.TextWrapping = System.Windows.TextWrapping.NoWrap;
		}

		private void Image_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var image = sender as Image;
			if ((bool)e.NewValue) {
				image.Opacity = 1.0;
			} else {
				image.Opacity = 0.3;
			}
		}

		private void buttonApplyText_Click(object sender, RoutedEventArgs e)
		{
			// The Tag holds the record last shown by Update, so the edit goes to that cluster; if
			// no record has been shown, nothing happens.
			var tag = textBoxAnalyzed.Tag as ClusterTextData;
			if (tag != null) {
				tag.Text = textBoxAnalyzed.Text;
				tag.Updated = true;
				buttonSave.IsEnabled = true;
				buttonApplyText.IsEnabled = false;
			}
		}

		private void buttonClose_Click(object sender, RoutedEventArgs e)
		{
			if (buttonSave.IsEnabled) {
				if (Common.MessageBox.YesNo("ConMas Designer", "テキストが変更されていますが、破棄して閉じますか？", 1).No)
					return;
			}
			this.DialogResult = false;
		}

		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			try {
				var imageDb = Global.Instance.ImageDb;
				// Each applied record is written for this report and cluster, then copied into the
				// in-memory cluster; if a write throws, the error is shown, the window stays open
				// and earlier writes remain.
				foreach (var e1 in canvas.Children) {
					var r = e1 as Rectangle;
					if (r != null) {
						var d = r.Tag as Pair<ClusterTextData, bool>;
						if (d != null && d.First.Updated) {
							var cluster = d.First.Cluster;
							imageDb.UpdateAnalyzedText(Report.RId, cluster.BcId, d.First.Text, true);
							cluster.Text = d.First.Text;
						}
					}
				}
				this.DialogResult = true;
			}
			catch (Exception ex) {
				Common.MessageBox.Error("保存に失敗しました。", ex);
			}
		}

		private void Fit()
		{
			try {
				// Picks the scale that fits the whole image: in an 800 by 600 view, a 1000 by 2000
				// image first gets 0.8, but 1600 exceeds 600, so it becomes 0.3.
				double ratio = borderView.ActualWidth / imageSize.Width;
				if (borderView.ActualHeight < imageSize.Height * ratio)
					ratio = borderView.ActualHeight / imageSize.Height;
				xamNumericSliderZoom.Value = ScaleConverter.ConvertBack(ratio);
				canvas.Offset = new Point(0, 0);
			}
			catch (Exception ex){
				LibConMas.Log.Exception(Section, ex);
			}
		}

		private void buttonFit_Click(object sender, RoutedEventArgs e)
		{
			Fit();
		}
	}
}
