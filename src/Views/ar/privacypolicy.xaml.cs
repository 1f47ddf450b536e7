/*
 * Shows a privacy policy page whose bindings come from privacypolicyviewmodel. Each time the page
 * appears, it checks network access and either opens the networkerror page or builds a fresh view
 * model, adds "?mobileapp=1" to its policy url and binds it. The back handler picks a home page by
 * app language, and the loader helpers wrap the Acr.UserDialogs loading overlay.
 */
using DrasaVel.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class privacypolicy : ContentPage
    {
        public privacypolicyviewmodel model;

        public privacypolicy() {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();


                // Any access level other than full internet sends the user to the error page and
                // leaves the binding context unset.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    model = new privacypolicyviewmodel();
                    // The query is appended before BindingContext is set, so the view reads the
                    // amended url.
                    model.privacydetails.url = model.privacydetails.url + "?mobileapp=1";
                    BindingContext = model;
                }
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        public void back(object sender, EventArgs e)
        {
            try
            {
                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    // This pushes a new page rather than popping, so the privacy page stays on the
                    // stack beneath the home page.
                    Navigation.PushAsync(new en.TabPages.HomeView());
                }
                else
                {
                    Navigation.PushAsync(new homepage());
                }
            }
            catch (Exception ex)
            {
                // Failures here are shown to the user in an alert instead of being rethrown.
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
                throw ex;
            }
        }

        /// <summary>
        /// Show Loader to user
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                // The overlay stays visible until HideLoader is called.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Hide Loader panel
        /// </summary>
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
