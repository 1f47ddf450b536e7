using DrasaVel.ViewModel;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class workspace : ContentPage
    {
        public workspace()
        {
            InitializeComponent();
            // Hides the navigation bar for this page only; other pages in the same NavigationPage
            // keep their own setting.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
