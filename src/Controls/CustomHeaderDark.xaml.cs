/*
 * Code-behind for a dark header view built from compiled XAML; it exposes one bindable string,
 * TitleText, that pages can set in markup or bind.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomHeaderDark : ContentView
    {
        #region Bindable Property
        public static readonly BindableProperty TitleTextProperty =
            BindableProperty.Create(
                "TitleText",
                typeof(string),
                typeof(Label));
        #endregion
        public CustomHeaderDark()
        {
            InitializeComponent();
        }

        public string TitleText
        {
            // Both accessors go through the bindable-property store, so bindings and code share
            // one value; while unset it reads null.
            set { SetValue(TitleTextProperty, value);}
            get { return (string)GetValue(TitleTextProperty);}
        }
    }
}
