// Stand-in for Syncfusion's SfCarousel SelectionChanged arguments (not served by any registry):
// src names the type only as the parameter of two handlers that nothing wires.
using System;

namespace Syncfusion.SfCarousel.XForms
{
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}
