/*
 * Home tab page that picks its login or logout controls from stored session data and hosts the
 * navigation drawer that other code toggles. On construction it registers itself as the
 * IToggleDrawer service, then checks network access: offline it opens the network error page,
 * online it binds HomeTabViewModel and reads the latest settings record from the local database.
 * The access token in that record decides which control is visible. The loader helpers wrap the
 * Acr.UserDialogs loading overlay.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.ViewModel;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.Net.Mime.MediaTypeNames;
using Color = System.Drawing.Color;
using Acr.UserDialogs;
using DrasaVel.Models.ecommerce;
using Syncfusion.SfNavigationDrawer.XForms;

namespace DrasaVel.Views.en.TabPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : ContentPage, IToggleDrawer
    {

        public HomeView()
        {
            try
            {
                InitializeComponent();
                // Registering this instance means code that resolves IToggleDrawer through
                // DependencyService reaches this page's drawer.
                DependencyService.RegisterSingleton<IToggleDrawer>(this);
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // A constructor cannot await, so the push is only started; the binding context
                    // and login controls are left unset on this path.
                    Navigation.PushAsync(new networkerror());
                }
                else
                {
         
                    BindingContext = new HomeTabViewModel();
                    
                dbconnection db = new dbconnection();
                    settings settings = new settings();
                    if(db!=null)
                    {
                        settings = db.GetLatest();
                        if (settings != null)
                        {
                            // A null or empty token counts as logged out, so the login control is
                            // shown; any other value shows the logout control.
                            if (settings.access_token == null || settings.access_token == "")
                            {
                                logoutshow.IsVisible = false;
                                loginshow.IsVisible = true;
                            }
                            else
                            {
                                logoutshow.IsVisible = true;
                                loginshow.IsVisible = false;
                            }
                        }
                        else
                        {
                            logoutshow.IsVisible = false;
                            loginshow.IsVisible = true;
                        }
                    }
                    else
                    {
                        logoutshow.IsVisible = true;
                        loginshow.IsVisible = false;
                    }
                    
                }
            }
            catch (Exception e)
            {
                // Any failure during setup lands here; the alert is started without being awaited.
                DisplayAlert("Error", e.Message, "Ok");
            }
           
        }

        /// <summary>
        /// The menu commands of HomeTabViewModel open and close the drawer of the home page on top.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Registering again on each appearance makes this instance the one resolved whenever
            // the page comes back into view.
            DependencyService.RegisterSingleton<IToggleDrawer>(this);
        }

        public void ToggleDrawer()
        {
            // Forwards to the Syncfusion drawer, which opens it if closed and closes it if open.
            navigationDrawer.ToggleDrawer();
        }

        private async void LoadData()
        {
            // LoadData is async void, so errors are caught here rather than by a caller.
            try
            {
                ShowLoader();

                //Optional delay to simulate data loading 
                await Task.Delay(1000);

            }
            catch (Exception e)
            {
                await DisplayAlert("Error", e.Message, "Ok");
            }
        }
        public void ShowLoader()
        {
            try
            {
                
                // Pair each call with HideLoader, which dismisses this overlay.
                UserDialogs.Instance.ShowLoading("Loading..");
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }

        public void HideLoader()
        {
            try
            {
                 UserDialogs.Instance.HideLoading();

            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
    }
}
