/*
 * Builds the Arabic-folder home page and registers it through DependencyService as the
 * IToggleDrawer implementation, so callers of ToggleDrawer reach this page's navigation drawer.
 * Without internet access it pushes a network error page and skips the view model and settings
 * lookup. Otherwise it shows either the login or the logout control, based on the latest stored
 * settings row.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrasaVel.Data;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Syncfusion.SfNavigationDrawer.XForms;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class homepage : ContentPage, IToggleDrawer
    {
        public homepage()
        {
            try
            {
                InitializeComponent();
                // Registration comes before the connectivity check, so the drawer can be toggled
                // even when the network error page is pushed.
                DependencyService.RegisterSingleton<IToggleDrawer>(this);
                if (Connectivity.NetworkAccess != NetworkAccess.Internet) { Navigation.PushAsync(new networkerror()); }
                else
                {

                    BindingContext = new HomeTabViewModel();
                    dbconnection _DbConnection = new dbconnection();
                    settings _userData = new settings();
                    if (_DbConnection != null)
                    {
                        // A null result means no stored settings, which falls to the login
                        // control.
                        _userData = _DbConnection.GetLatest();
                        if (_userData != null)
                        {
                            var userName = _userData.userName;
                            var password = _userData.password;
                            var rember = _userData.remember;
                            // A null or empty token counts as logged out. For example, an
                            // access_token of "" shows loginshow and hides logoutshow.
                            if (_userData.access_token != null && _userData.access_token != "")
                            {
                                logoutshow.IsVisible = true;
                                loginshow.IsVisible = false;
                            }
                            else
                            {
                                logoutshow.IsVisible = false;
                                loginshow.IsVisible = true;
                            }
                        }
                        else { logoutshow.IsVisible = false; loginshow.IsVisible = true; }
                    }
                    else { logoutshow.IsVisible = true; loginshow.IsVisible = false; }
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup, including in InitializeComponent, is shown as an alert
                // instead of propagating.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// The menu commands of HomeTabViewModel open and close the drawer of the home page on top.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so this instance is the one resolved even if the
            // singleton was replaced while the page was hidden.
            DependencyService.RegisterSingleton<IToggleDrawer>(this);
        }

        public void ToggleDrawer()
        {
            navigationDrawer.ToggleDrawer();
        }
    }
}
