/*
 * Runs setup each time the page appears: it checks network access, creates the view model, hides
 * the loading spinner after a short delay, and, for a stored Google-user token, shows the Google
 * marker and hides the password-change controls. The constructor sets the starting state with the
 * marker hidden and the loader spinning. Errors in either step are shown as an alert.
 */
using DrasaVel.Data;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class workspace : ContentPage
    {
        public workspaceviewmodel model;

        public workspace()
        {
            try
            {
                InitializeComponent();
                // The Google marker starts hidden and is shown later only if the saved token says
                // so.
                googleuser.IsVisible = false;
                loader.IsRunning = true;
                loader.IsVisible = true;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Check Network Connection
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // With no internet the page returns early, so the model stays unset and the
                    // loader keeps spinning.
                    await Navigation.PushAsync(new networkerror());
                    return;
                }

                model = new workspaceviewmodel();

                // Hide Loader
                await Task.Delay(200).ContinueWith(arg => Device.BeginInvokeOnMainThread(() =>
                {
                    loader.IsRunning = false;
                    loader.IsVisible = false;
                }));

                //Display Google User
                dbconnection db = new dbconnection();
                if (db != null)
                {
                    settings token = new settings();
                    token = db.GetToken();
                    if (token != null)
                    {
                        if (token.is_google_user)
                        {
                            googleuser.IsVisible = true;
                            pwdarrow.IsVisible = false;
                            changepwd.IsVisible = false;
                        }
                    }
                }

                // Binding happens last, after every visibility change.
                BindingContext = model;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
