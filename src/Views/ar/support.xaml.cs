/*
 * Code-behind for a page showing support details: each time it appears it checks for internet
 * access, opens a network error page if there is none, and otherwise builds a new
 * supportviewmodel, appends the mobileapp=1 query to its URL and binds it. Back navigation picks a
 * home page by app language, and loader helpers drive the shared UserDialogs loading dialog.
 */
using System;
using DrasaVel.ViewModel;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class support : ContentPage
    {
        public supportviewmodel model;
        public support()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // A constructor cannot await, so the alert is started without waiting for it.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new DrasaVel.Views.ar.networkerror());
                    // Returning here skips building the model, so BindingContext keeps whatever it
                    // held before.
                    return;
                }

                model = new supportviewmodel();
                // The query is added with a bare "?", which assumes the URL has no query string
                // yet.
                model.supportdetails.url += "?mobileapp=1";
                BindingContext = model;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void back(object sender, EventArgs e)
        {
            try
            {
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    // This pushes a new home page onto the stack rather than popping back to an
                    // existing one.
                    Navigation.PushAsync(new Views.en.TabPages.HomeView());
                }
                else
                {
                    Navigation.PushAsync(new Views.ar.homepage());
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
                await System.Threading.Tasks.Task.Delay(1000);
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
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات");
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
                // This closes the dialog opened by ShowLoader, since both use the same UserDialogs
                // instance.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

    }
}
