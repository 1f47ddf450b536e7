/*
 * Shows a help page whose HTML content comes from a view model and is displayed in a web view,
 * with a loading dialog during setup. Each time the page appears it creates a new view model and
 * binds it. It then keeps the loader up for about two seconds before hiding it and loading the
 * model's page description into the web view. Failures are shown as alert dialogs.
 */
using System;
using System.Threading.Tasks;
using DrasaVel.CustomRenderer;
using DrasaVel.ViewModel;
using DrasaVel.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Acr.UserDialogs;


namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class help : ContentPage
    {
        public helpusviewmodel model;
        public help()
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
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                ShowLoader();
                model = new helpusviewmodel();
                BindingContext = model;
                // The continuation runs off the UI thread, so hiding the loader is marshalled back
                // to the main thread. Awaiting it means the web view source is set only after the
                // two-second delay.
                await Task.Delay(2000).ContinueWith((arg) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });
                Webview.Source = new HtmlWebViewSource { Html = model.helpdetails.page_desc };
            }
            catch (Exception ex)
            {
                // Hide the loader first so it is not left on screen behind the alert.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        async void LoadData()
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
                UserDialogs.Instance.ShowLoading("Loading..");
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
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
