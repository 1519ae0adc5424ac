/*
 * Draws a rubber-band rectangle over an element and reports the area the user drags out. The host
 * calls StartSelection with a point in the element's coordinates; this sets the anchor and shows
 * the band. Mouse moves with the left button held then stretch the rectangle from that anchor,
 * kept inside the element's bounds. Mouse up hides the band and raises Selected if both sides
 * reach SelectionMinimumSize. Pressing the right button hides the band. MovedEventArgs only
 * carries the old and new edges of a move.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;

namespace ConMasClient.Common
{
	/// <summary>
	/// 移動イベント引数
	/// </summary>
	public class MovedEventArgs : EventArgs
	{
		public MovedEventArgs(double oldLeft, double oldRight, double oldTop, double oldBottom, double newLeft, double newRight, double newTop, double newBottom)
		{
			OldLeft = oldLeft;
			OldRight = oldRight;
			OldTop = oldTop;
			OldBottom = oldBottom;
			NewLeft = newLeft;
			NewRight = newRight;
			NewTop = newTop;
			NewBottom = newBottom;
		}
		public double OldLeft { get; private set; }
		public double OldRight { get; private set; }
		public double OldTop { get; private set; }
		public double OldBottom { get; private set; }

		public double NewLeft { get; private set; }
		public double NewRight { get; private set; }
		public double NewTop { get; private set; }
		public double NewBottom { get; private set; }
	}

	/// <summary>
	/// ラバーバンド選択完了イベント引数
	/// </summary>
	public class RubberbandSelectionEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the final selection rectangle in the adorned element's coordinates.
		/// </summary>
		public RubberbandSelectionEventArgs(Rect rect)
		{
			Rectangle = rect;
		}

		public Rect Rectangle { get; private set; }
	}

	/// <summary>
	/// ラバーバンド選択アドーナー
	/// </summary>
	public class RubberbandAdorner : Adorner
	{
		/// <summary>
		/// 矩形
		/// </summary>
		private RectangleGeometry geometry;
		/// <summary>
		/// ラバーバンドPathオブジェクト
		/// </summary>
		private Path rubberband;
		/// <summary>
		/// アドーナー表示させる要素
		/// </summary>
		private UIElement adornedElement;
		/// <summary>
		/// ラバーバンドの座標
		/// </summary>
		private Rect selectRect;
		/// <summary>
		/// ラバーバンドの起点
		/// </summary>
		private Point anchorPoint;
		/// <summary>
		/// 表示倍率
		/// </summary>
		public double Scale { get; set; }
		/// <summary>
		/// 最小選択幅
		/// </summary>
		public int SelectionMinimumSize { get; set; }
		/// <summary>
		/// 選択座標情報
		/// </summary>
		public Rect SelectRect
		{
			get
			{
				return selectRect;
			}
		}
		/// <summary>
		/// 塗りブラシ
		/// </summary>
		public Brush Fill { get; set; }
		/// <summary>
		/// ラインブラシ
		/// </summary>
		public Brush Stroke { get; set; }

		/// <summary>
		/// 構築開始
		/// </summary>
		/// <param name="adornedElement"></param>
		public RubberbandAdorner(UIElement adornedElement)
			: base(adornedElement)
		{
			// Mouse positions are read against the adorned element, so the rectangle uses that
			// element's coordinates.
			this.adornedElement = adornedElement;
			selectRect = new Rect();

			geometry = new RectangleGeometry();
			rubberband = new Path();
			rubberband.Data = geometry;
			rubberband.Visibility = Visibility.Hidden;
			// The Path is added as this adorner's only visual child, and VisualChildrenCount and
			// GetVisualChild report it. Without these the band would not be drawn.
			AddVisualChild(rubberband);

			MouseMove += DrawSelection;
			MouseUp += EndSelection;
			MouseDown += RubberbandAdorner_MouseDown;

			Fill = Brushes.Transparent;
			Stroke = Brushes.LightPink;

			// By default a drag must reach 5 units in both width and height before it counts, and
			// the drawing is unscaled.
			SelectionMinimumSize = 5;
			Scale = 1.0;
		}

		/// <summary>
		/// 描画順序インデックス
		/// </summary>
		protected override int VisualChildrenCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// サイズを計算しなおす
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		protected override Size ArrangeOverride(Size size)
		{
			// Sizes the Path to the whole adorner area, so the geometry's coordinates match the
			// element's coordinates.
			Size s = base.ArrangeOverride(size);
			((UIElement)GetVisualChild(0)).Arrange(new Rect(new Point(), s));
			return s;
		}

		/// <summary>
		/// 選択開始
		/// </summary>
		/// <param name="anchorPoint"></param>
		public void StartSelection(Point anchorPoint)
		{
			this.anchorPoint = anchorPoint;
			// Starts from a zero-size rectangle at the anchor, so a rectangle from an earlier
			// selection is never shown.
			selectRect.Size = new Size(0, 0);
			selectRect.Location = anchorPoint;
			geometry.Rect = selectRect;

			if (rubberband.Visibility != Visibility.Visible)
			{
				rubberband.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// 選択範囲を描画
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DrawSelection(object sender, MouseEventArgs e)
		{
			// Nothing happens without the left button held, so plain hovering does not change the
			// selection.
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				Point newPoint = e.GetPosition(adornedElement);
				// Clamps the pointer to the element. With a width of 200, an X of 250 becomes 200
				// and an X of −10 becomes 0.
				newPoint.X = Math.Min(Math.Max(newPoint.X, 0), adornedElement.RenderSize.Width);
				newPoint.Y = Math.Min(Math.Max(newPoint.Y, 0), adornedElement.RenderSize.Height);
				// The smaller coordinate becomes the origin, so dragging up or left also works.
				// With an anchor at (100,100) and the pointer at (40,130), the result is X 40, Y
				// 100, width 60, height 30.
				selectRect.X = Math.Min(newPoint.X, anchorPoint.X);
				selectRect.Y = Math.Min(newPoint.Y, anchorPoint.Y);
				// Dividing by Scale keeps the outline one unit thick on screen when the host is
				// zoomed; at Scale 2 the thickness is 0.5.
				rubberband.StrokeThickness = 1.0 / Scale;
				rubberband.Fill = Fill;
				rubberband.Stroke = Stroke;


				selectRect.Width = Math.Abs(newPoint.X - anchorPoint.X);
				selectRect.Height = Math.Abs(newPoint.Y - anchorPoint.Y);
				geometry.Rect = selectRect;
				// Asks the adorner layer to lay out again so the changed geometry is redrawn.
				AdornerLayer.GetAdornerLayer(adornedElement).InvalidateArrange();
			}
		}

		/// <summary>
		/// 選択終了
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EndSelection(object sender, MouseButtonEventArgs e)
		{
			bool active = rubberband.Visibility == Visibility.Visible;
			rubberband.Visibility = Visibility.Hidden;
			ReleaseMouseCapture();
			// Both sides are checked. A 4 × 50 drag with the default minimum raises no event,
			// although the band is still hidden.
			if (active && SelectionMinimumSize <= selectRect.Width && SelectionMinimumSize <= selectRect.Height)
			{
				Rect trueRect = new Rect(selectRect.Location, selectRect.Size);
				OnSelected(new RubberbandSelectionEventArgs(trueRect));
			}
		}

		private void RubberbandAdorner_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Hides the band and releases the mouse, but leaves selectRect as it was.
			if (e.RightButton == MouseButtonState.Pressed)
			{		// 右ボタン押下のときはクリック端で中断
				rubberband.Visibility = Visibility.Hidden;
				this.ReleaseMouseCapture();
			}
		}

		/// <summary>
		/// 描画順インデックスを取得
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		protected override Visual GetVisualChild(int index)
		{
			// The index is ignored because the Path is the only child.
			return rubberband as Visual;
		}

		/// <summary>
		/// ラバーバンド選択完了イベント
		/// </summary>
		public event SelectedEventHandler Selected;

		/// <summary>
		/// ラバーバンド選択完了イベント起動
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelected(RubberbandSelectionEventArgs e)
		{
			// Raises the event only when someone has subscribed.
			if (Selected != null)
			{
				Selected(this, e);
			}
		}

		/// <summary>
		/// ラバーバンド選択完了イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public delegate void SelectedEventHandler(object sender, RubberbandSelectionEventArgs e);
	}
}
