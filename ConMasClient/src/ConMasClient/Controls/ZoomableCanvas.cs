// Stand-in for the third-party ZoomableCanvas panel (open-source class, not served as a package); the XAML
// names it in this assembly (clr-namespace:System.Windows.Controls). A Canvas whose content is shifted by
// Offset (the scroll position the windows drag with the mouse).
using System.Windows.Media;

namespace System.Windows.Controls
{
	public class ZoomableCanvas : Canvas
	{
		public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(
			"Offset", typeof(Point), typeof(ZoomableCanvas),
			new FrameworkPropertyMetadata(new Point(0, 0), (d, e) =>
			{
				var offset = (Point)e.NewValue;
				((ZoomableCanvas)d).RenderTransform = new TranslateTransform(-offset.X, -offset.Y);
			}));

		public Point Offset
		{
			get { return (Point)GetValue(OffsetProperty); }
			set { SetValue(OffsetProperty, value); }
		}
	}
}
