/*
 * Shows a workspace page with its navigation bar hidden and a spinner running until the page
 * appears. On appearing it redirects to a network error page when there is no internet access.
 * Otherwise it creates the view model, hides the spinner after a short delay, and reads the stored
 * settings through the database connection. For Google users it swaps the password-change controls
 * for the Google user element, then binds the view model. Exceptions in either step are shown as
 * an alert.
 */
using DrasaVel.Data;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Syncfusion.XForms.Buttons;
using System;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class workspace : ContentPage
    {
        #region Fields
        public workspaceviewmodel model;
       
        #endregion
       
        #region Constructor
        public workspace()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // The Google user element starts hidden and only OnAppearing can reveal it.
                googleuser.IsVisible = false;
                loader.IsRunning = true;
                loader.IsVisible = true;
            }
            catch (Exception e) { DisplayAlert("Error", e.Message, "Ok"); }
        }
        #endregion

        #region Overriden Methods
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    // Returning here skips creating and binding the view model, so BindingContext
                    // stays unset while offline.
                    return;
                }
                this.model = new workspaceviewmodel();
                await Task.Delay(200).ContinueWith(arg =>
                {
                    // The continuation runs off the UI thread, so the spinner changes are sent
                    // back to the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        loader.IsRunning = false;
                        loader.IsVisible = false;
                    });
                });

                dbconnection conn = new DrasaVel.Data.dbconnection();
                if (conn != null)
                {
                    settings setting = new settings();
                    setting = conn.GetToken();
                    // A null result leaves the password controls visible.
                    if (setting != null && setting.is_google_user)
                    {
                        googleuser.IsVisible = true;
                        pwdarrow.IsVisible = false;
                        changepwd.IsVisible = false;
                    }
                }

                    BindingContext = model;
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", e.Message, "Ok");
            }

        }
        #endregion
    }
}
