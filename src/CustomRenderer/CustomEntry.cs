/*
 * Extends the Forms Entry with bindable BorderColor and PlaceHolderColor values, each defaulting
 * to Color.Default; the class only stores them.
 */
using Xamarin.Forms;
namespace DrasaVel.CustomRenderer
{
    public class CustomEntry : Entry
    {
        /// <summary>
        /// Backing stores registered on CustomEntry; the CLR properties below only wrap GetValue
        /// and SetValue, so bindings and styles reach the values through these fields.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEntry), Color.Default);

        public static readonly BindableProperty PlaceHolderColorProperty =
            BindableProperty.Create(nameof(PlaceHolderColor), typeof(Color), typeof(CustomEntry), Color.Default);

        public CustomEntry()
        {
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Color PlaceHolderColor
        {
            get { return (Color)GetValue(PlaceHolderColorProperty); }
            set { SetValue(PlaceHolderColorProperty, value); }
        }
    }
}
