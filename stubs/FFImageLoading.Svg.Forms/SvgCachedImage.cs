// Stand-in for Xamarin.FFImageLoading.Svg.Forms, which no registry here serves: a plain Image.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Image
    {
    }
}
