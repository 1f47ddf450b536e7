/*
 * Empty WebView subclass; it adds no members, so it differs from WebView only by type.
 */
using Xamarin.Forms;

namespace DrasaVel.CustomRenderer
{
    public class CustomWebView : WebView
    {
    }
}
