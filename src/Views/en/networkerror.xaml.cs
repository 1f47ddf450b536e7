/*
 * Shows a page for a lost network, whose home handler opens the English or ar home page once the
 * device reports internet access, and shows any error as an alert.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DrasaVel.Views.en.TabPages;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class networkerror : ContentPage
    {
        public networkerror()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }


        }
        public  void home(object sender, EventArgs e)
        {
            try
            {
                // Without internet access the tap does nothing, so the user stays on this page.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                    {
                         Navigation.PushAsync(new HomeView());
                    }
                    else
                    {
                        // Any language other than English opens the ar home page.
                        Navigation.PushAsync(new  ar.homepage());
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
