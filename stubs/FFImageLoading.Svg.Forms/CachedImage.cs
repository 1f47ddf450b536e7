// Stand-in for FFImageLoading's CachedImage and ImageSourceConverter (not served by any registry):
// a Xamarin.Forms Image that only holds its Source (nothing is drawn on this host), and a
// converter that turns a string such as "resource://DrasaVel.SvgImages.x.svg" into the
// Xamarin.Forms ImageSource that Xamarin.Forms makes of that string.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }

    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return (ImageSource)value;
        }
    }
}
