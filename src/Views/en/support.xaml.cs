/*
 * Shows a support page whose binding context is a supportviewmodel, built each time the page
 * appears but only when the device has full internet access; otherwise it pushes the networkerror
 * page. Before binding, the view model's support URL gets a "?mobileapp=1" suffix. A back handler
 * pushes a home page chosen by the current app language, and loader helpers show and hide a global
 * loading dialog. Each method reports exceptions in an alert.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class support : ContentPage
    {
        /// <summary>
        /// Null until OnAppearing passes the connectivity check, and replaced with a new instance
        /// on each later appearance.
        /// </summary>
        public supportviewmodel model; // View Model reference
        public support()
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

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Anything short of full internet access, such as none, local or constrained,
                // returns before the binding context is set.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                model = new supportviewmodel();
                // For example, a url ending in /support becomes /support?mobileapp=1.
                model.supportdetails.url = model.supportdetails.url + "?mobileapp=1";
                // Set after the suffix is added, so bindings first read the final url.
                BindingContext = model;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public void back(System.Object sender, EventArgs e)
        {
            try
            {
                // Pushes a new home page rather than popping, so each back press adds a page to
                // the navigation stack.
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    Navigation.PushAsync(new TabPages.HomeView());
                }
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
        private async void LoadData()
        {
            try
            {
                ShowLoader();
                await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");

            }
        }
        public void ShowLoader()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..");
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public void HideLoader()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
