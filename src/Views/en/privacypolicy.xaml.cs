/*
 * Shows the privacy policy page. Each time the page appears it checks for internet access: without
 * it, a network error page is pushed; with it, a fresh view model is built, its policy url gets a
 * mobile-app query flag, and the model becomes the binding context. The back handler opens the
 * English or Arabic home page by the current app language. The loader helpers show and hide the
 * shared Acr.UserDialogs loading dialog.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.Views.en.TabPages;
using DrasaVel.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class privacypolicy : ContentPage
    {
        /// <summary>
        /// Stays null until OnAppearing finds internet access, then holds the same object used as
        /// BindingContext.
        /// </summary>
        public privacypolicyviewmodel model;
        public privacypolicy()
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

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                /*check network access*/
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // The early return skips building the model, so this page is left without a
                    // binding context.
                    await Navigation.PushAsync(new Views.en.networkerror());
                    return;

                }

                model = new privacypolicyviewmodel();
                /*static appended url for mobile native app */
                model.privacydetails.url = model.privacydetails.url + "?mobileapp=1";
                BindingContext = model;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Pushes rather than pops, so the home page is stacked on top of this one.
        /// </summary>
        public void back(Object sender, EventArgs e)
        {
            try
            {

                if (App.AppCurrentLanguage == DrasaVel.Helpers.AppLanguage.English)
                {
                    Navigation.PushAsync(new DrasaVel.Views.en.TabPages.HomeView());
                }
                else
                {
                    Navigation.PushAsync(new DrasaVel.Views.ar.homepage());
                }



            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        async void LoadData()
        {
            try
            {
                // The dialog stays up after the one-second wait until HideLoader is called.
                ShowLoader();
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
                // Closes the dialog opened by ShowLoader through the same shared UserDialogs
                // instance.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
