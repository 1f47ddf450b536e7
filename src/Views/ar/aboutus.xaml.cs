/*
 * Code-behind for an about page that checks the connection each time it appears. Without internet
 * it pushes a network error page; with internet it builds a fresh view model, adds a mobileapp
 * query flag to the model's URL, and binds the model. A back handler pushes a home page chosen by
 * the current app language, and two helpers show or hide a shared loading dialog.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class aboutus : ContentPage
    {
        /// <summary>
        /// Replaced on every appearance that has internet, so it stays null until the first such
        /// appearance.
        /// </summary>
        public aboutusviewmodel model;

        public aboutus()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    this.model = new aboutusviewmodel();
                    // Each appearance uses a new model, so the suffix is added once per instance:
                    // a URL u becomes u?mobileapp=1.
                    this.model.aboutusdetails.url = model.aboutusdetails.url + "?mobileapp=1";
                    BindingContext = this.model;
                }
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }



        /// <summary>
        /// This pushes a page rather than popping one, so every call adds to the navigation stack.
        /// </summary>
        public void back(object sender, System.EventArgs e)
        {
            try
            {
                // Only English selects the English tab home view; every other language uses
                // homepage.
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    Navigation.PushAsync(new en.TabPages.HomeView());
                }
                else
                {
                    Navigation.PushAsync(new homepage());
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }

        }





        private async void LoadData()
        {
            this.ShowLoader();

            await Task.Delay(1000);
        }

        public void ShowLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات");
        }
        public void HideLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }

    }
}
