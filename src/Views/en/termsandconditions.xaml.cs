/*
 * Shows the terms and conditions page, and rebuilds its view model each time the page appears.
 * When the device lacks Internet access, it pushes a network error page instead. When online, it
 * appends a query flag to the view model's url before binding, so the view reads the amended
 * value. The back handler pushes a home page chosen by the app language, and two helpers show and
 * hide a global loading dialog.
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
    public partial class termsandconditions : ContentPage
    {
        /// <summary>
        /// Replaced on every online appearance, so each visit binds a fresh view model.
        /// </summary>
        public termsandconditionsviewmodel model;
        public termsandconditions()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                var current = Connectivity.NetworkAccess;
                // Only full Internet access passes; every other NetworkAccess value leads to the
                // error page.
                if (current != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    model = new termsandconditionsviewmodel();
                    // Runs on a newly built model, so the flag is appended once per appearance,
                    // e.g. "/terms" becomes "/terms?mobileapp=1".
                    model.termsdetails.url = model.termsdetails.url + "?mobileapp=1";
                    BindingContext = model;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void back(object sender, EventArgs e)
        {
            try
            {
                // Any language other than English goes to the home page under the ar namespace.
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    // Back pushes a new home page onto the stack rather than popping this one.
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
                // The loader stays up after the delay until HideLoader dismisses it.
                await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void ShowLoader()
        {
            try
            {
                // The dialog is global and remains visible until HideLoading is called.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..");
            }
            catch (Exception ex)
            {
                throw ex;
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
                throw ex;
            }
        }
    }
}
