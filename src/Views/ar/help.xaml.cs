/*
 * Shows help content as HTML in a web view, taken from a new view model each time the page
 * appears. OnAppearing shows a loading dialog, binds the model, waits about 250 ms and hides the
 * dialog, then fills the web view. Any exception there hides the dialog and shows its message.
 * ShowLoader and HideLoader wrap the shared UserDialogs loading overlay and report their own
 * failures as alerts.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using System.Threading.Tasks;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.CodeDom.Compiler;
using DrasaVel.ViewModel;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class help : global::Xamarin.Forms.ContentPage
    {

        /// <summary>
        /// Replaced on every appearance, so it reflects the view model's state at that moment.
        /// </summary>
        public helpusviewmodel model;

        public help()
        {
            try
            {
                this.InitializeComponent();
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

                ShowLoader();
                model = new helpusviewmodel();
                BindingContext = model;

                // ContinueWith runs on a worker thread, so HideLoader is passed back to the UI
                // thread.
                await Task.Delay(250).ContinueWith((arg) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });

                // Runs after the delay. A null helpdetails throws here and goes to the catch
                // block.
                Webview.Source = new HtmlWebViewSource
                {
                    Html = model.helpdetails.page_desc
                };
            }
            catch (Exception ex)
            {
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        private async void LoadData()
        {
            try
            {
                // Shows the overlay and waits one second. Nothing in this method hides it.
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
                UserDialogs.Instance.ShowLoading("تحميل البيانات", null);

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
