/*
 * Draws a translucent pink four-cornered polygon on the control's canvas, with a black square
 * handle at each corner that can be dragged to move that corner. Loaded builds the corner points
 * from the control's Width and Height and places the handles. The drag handler writes new points
 * into the same collection the polygon renders, so the shape follows. Scale sets one transform
 * shared by all handles so they shrink as the view zooms in.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Effects;


namespace ConMasClient.Common
{
    /// <summary>
    /// FlexQuadrilateral.xaml の相互作用ロジック
    /// </summary>
    public partial class FlexQuadrilateral : UserControl
    {
        /// <summary>
        /// y座標軸からきりとる四角形領域設定ファイルのセクション
        /// </summary>
        public readonly static String Section = "FlexQuadrilateral";

        //画面拡大比  View.Scaleのため用意 但し表示倍率の逆数を設定しないと
        //過剰にレイアウト変更となる
        ScaleTransform transform = new ScaleTransform(1, 1);

        /// <summary>
        /// Write-only. Setting 2 stores 0.5 on both axes, and because every handle uses this one
        /// transform, a single assignment resizes all four.
        /// </summary>
        public double Scale
        {
            set
            {
                transform.ScaleX = 1 / value;
                transform.ScaleY = 1 / value;
            }
        }

        //ポリゴンの頂点
        PointCollection points = new PointCollection();

        //ポリゴン
        Polygon polygon = new Polygon();

        //頂点の配列
        Thumb[] thumb = { new Thumb() { Width = 20, Height = 20, Background = Brushes.Black, BorderThickness = new Thickness(0) },
                        new Thumb(){Width=20,Height=20,Background=Brushes.Black,BorderThickness=new Thickness(0)},
                        new Thumb(){Width=20,Height=20,Background=Brushes.Black,BorderThickness=new Thickness(0)},
                        new Thumb(){Width=20,Height=20,Background=Brushes.Black,BorderThickness=new Thickness(0)}};

        public FlexQuadrilateral()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //ポリゴン作成
            polygon.DataContext = points;
            polygon.Points = points;
            polygon.Fill = Brushes.Pink;
            polygon.Opacity = 0.55;
            polygon.Stroke = Brushes.Black;
            // Width and Height must be set to numbers before loading. Width 200 and Height 100
            // give corners (0,0), (0,99), (199,99) and (199,0), and the handle at index i owns
            // points[i].
            points.Add(new Point(0, 0));
            points.Add(new Point(0, Height-1));
            points.Add(new Point(Width-1, Height-1));
            points.Add(new Point(Width-1, 0));

            //thumbを配置する
            for (int i = 0; i < 4; i++)
            {
                Thumb t = thumb[i];
                Point p = points[i];
                // Centres each handle on its corner using its unscaled 20-pixel size, so the first
                // one starts at (-10,-10).
                Canvas.SetLeft(t, p.X - t.Width / 2);
                Canvas.SetTop(t, p.Y - t.Height / 2);
                // The index stored in Tag is how UpdateThumbPoint finds the point that belongs to
                // a dragged handle.
                t.Tag = i;
                t.DragDelta += new DragDeltaEventHandler(t_DragDelta);
                //画面倍率を一定にする
                t.LayoutTransform = transform;
            }

            //Canvasへ配置する
            canvas.Children.Add(polygon);
            // The handles are added after the polygon, so they draw above it and stay clickable.
            canvas.Children.Add(thumb[0]);
            canvas.Children.Add(thumb[1]);
            canvas.Children.Add(thumb[2]);
            canvas.Children.Add(thumb[3]);
        }

        /// <summary>
        /// ポリゴンの頂点を更新する
        /// </summary>
        /// <param name="t"></param>
        private void UpdateThumbPoint(Thumb t)
        {
            int i = (int)t.Tag;
            double cx = points[i].X;
            double cy = points[i].Y;
            // Offsets the handle by half its width multiplied by 1/ScaleX, which is 10 at scale 1,
            // without changing the stored point.
            Canvas.SetLeft(t, cx - 1 / transform.ScaleX * t.Width / 2);
            Canvas.SetTop(t, cy - 1 / transform.ScaleY * t.Height / 2);

        }

        /// <summary>
        /// ポリゴンの頂点を更新する
        /// </summary>
        /// <param name="t"></param>
        /// <param name="cx"></param>
        /// <param name="cy"></param>
        private void UpdateThumbPoint(Thumb t,double cx,double cy)
        {
            int i = (int)t.Tag;
            // Replacing an item in the shared PointCollection is enough to redraw the polygon,
            // because it is the polygon's Points.
            points[i] = new Point(cx, cy);
            Canvas.SetLeft(t, cx - 1 / transform.ScaleX * t.Width / 2);
            // The horizontal and vertical offsets are both scale-adjusted.
            Canvas.SetTop(t, cy - 1 / transform.ScaleY * t.Height / 2);

        }

        /// <summary>
        /// 頂点移動後
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void t_DragDelta(object sender, DragDeltaEventArgs e)
        {

            //ポリゴンを更新する
            Thumb t = sender as Thumb;
            // Senders that are not a Thumb are ignored.
            if (t == null) return;

            double Left = Canvas.GetLeft(t);
            double Top = Canvas.GetTop(t);
            double hc = e.HorizontalChange;
            double vc = e.VerticalChange;

            // The new corner is the handle's stored corner point plus the change reported for this
            // drag step.
            double x = points[(int)t.Tag].X + hc;
            double y = points[(int)t.Tag].Y + vc;

            UpdateThumbPoint(t,x,y);

        }

    }

}
