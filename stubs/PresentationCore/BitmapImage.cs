// Stand-in for WPF's System.Windows.Media.Imaging.BitmapImage (PresentationCore is absent on Mono): the type only,
// so that classes with fields of this type load; no member is called on the paths that run under Mono.
namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
    }
}
