// Stand-in for Syncfusion's SfButton (not served by any registry): a Xamarin.Forms Button, whose
// Text, Command, Clicked, BorderColor and BorderWidth are the ones src sets.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : Button
    {
    }
}
