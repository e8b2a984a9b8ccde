// Stand-in for Xamarin.FFImageLoading.Forms, which no registry here serves: a plain Image.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
