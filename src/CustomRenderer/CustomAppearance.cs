/*
 * Overrides a Syncfusion data pager appearance manager so numeric page buttons get fixed colors,
 * one pair for the selected page and one for the rest, with transparent borders.
 */
using Syncfusion.SfDataGrid.XForms.DataPager;
using Xamarin.Forms;

namespace DrasaVel.CustomRenderer
{
    public class CustomAppearance : AppearanceManager
    {
        public override Color GetNumericButtonSelectionBackgroundColor()
        {
            return Color.FromHex("#533745");
        }

        public override Color GetNumericButtonSelectionForegroundColor()
        {
            return Color.White;
        }

        public override Color GetNumericButtonForegroundColor()
        {
            return Color.FromHex("#533745");
        }

        /// <summary>
        /// Returns the same color whatever shape is passed in, and the border override below does
        /// too.
        /// </summary>
        public override Color GetNumericButtonBackgroundColor(ButtonShape shape = ButtonShape.Circle)
        {
            return Color.FromHex("#FFCCCB");
        }

        public override Color GetPagerButtonBorderColor(ButtonShape shape = ButtonShape.Circle)
        {
            return Color.Transparent;
        }
    }
}
