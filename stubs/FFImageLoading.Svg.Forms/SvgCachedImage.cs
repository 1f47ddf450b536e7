// Stand-in for FFImageLoading's SvgCachedImage (not served by any registry): a CachedImage that
// holds the SVG's Source; nothing is drawn on this host.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
