/*
 * Adds a bindable BorderColor to the Forms Editor, defaulting to Color.Default; the class itself
 * only stores the value.
 */
using Xamarin.Forms;
namespace DrasaVel.CustomRenderer
{
    public class CustomEditor: Editor
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEditor), Color.Default);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
    }
}
