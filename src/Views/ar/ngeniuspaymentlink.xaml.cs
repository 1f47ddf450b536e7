/*
 * Shows an order's payment page in a web view, then passes the same order to a payment status
 * page. On appearing it checks connectivity, loads the order's return URL and shows a loading
 * dialog for two seconds. Navigation events toggle a separate progress indicator.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using System;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Acr.UserDialogs;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ngeniuspaymentlink : ContentPage
    {
        /// <summary>
        /// The constructor replaces this with the passed order; it stays empty only if
        /// InitializeComponent throws first.
        /// </summary>
        orders model = new orders();
        public ngeniuspaymentlink(orders order)
        {
            try
            {
                InitializeComponent();
                model = order;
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
                // Without internet the page opens the network error page and never sets the web
                // view source.
                if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ShowLoader();
                    Webviewpay.Source = model.returnUrl;

                    // The continuation runs off the UI thread, so hiding the dialog is sent back
                    // to the main thread. The dialog closes after two seconds even if the page has
                    // not finished loading.
                    await Task.Delay(2000).ContinueWith(t =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                        });

                    });
                    // The order is bound only after the delay.
                    BindingContext = model;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                // Shown when each web view navigation starts and hidden again in OnNavigated.
                progress.IsVisible = true;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
  
                progress.IsVisible = false;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public void Close(object sender, EventArgs e)
        {
            restservice serv = new restservice();
            try
            {
                // The status page is pushed on top, so this payment page stays on the stack
                // beneath it.
                Navigation.PushAsync(new paymentstatus(model));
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
                throw ex;
            }
        }

        public void ShowLoader()
        {
            try
            {
                // Acr.UserDialogs keeps one global loading dialog, which HideLoader closes.
                UserDialogs.Instance.ShowLoading("تحميل البيانات");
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
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
