/*
 * Shows a page holding a link passed in by the caller. One handler opens that link through the
 * device, and another pushes a home page chosen by the app's current language. Both show any
 * exception's message in an alert.
 */
using System;
using DrasaVel.Views.en.TabPages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class versionupdate : ContentPage
    {
        /// <summary>
        /// The constructor always overwrites this default with the caller's link.
        /// </summary>
        string linkclick = "/";
        public versionupdate(string link)
        {
            InitializeComponent();
            linkclick = link;
        }
        public void home(object sender, EventArgs e)
        {
            try
            {
                // English goes to HomeView; every other language goes to the homepage in the ar
                // namespace.
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                    Navigation.PushAsync(new HomeView());
                else
                {
                    Navigation.PushAsync(new ar.homepage());
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        [Obsolete]
        public async void click(object sender, EventArgs e)
        {

            try
            {
               // A string that isn't a valid absolute URI makes the Uri constructor throw, and the
               // catch below reports it.
               Xamarin.Forms.Device.OpenUri(new System.Uri(linkclick));
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }


    }
}
