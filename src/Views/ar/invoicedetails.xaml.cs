using DrasaVel.ViewModel;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Acr.UserDialogs;

namespace DrasaVel.Views.ar
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class invoicedetails : ContentPage
    {
        public invoicedetailsviewmodel model;
        public string invoiceid;
        public invoicedetails(string id)
        {
            try
            {
                this.InitializeComponent();
                this.invoiceid = id;

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// This runs on every appearance, so returning to the page rebuilds the view model and
        /// reloads the invoice.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {

                base.OnAppearing();
                // Any state other than full internet access opens the error page, and nothing else
                // on this screen is set up.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                model = new invoicedetailsviewmodel(this.invoiceid);
                // The loader is hidden after a fixed 250 ms, whether or not the view model has
                // finished loading. The continuation runs off the UI thread, so the hide is
                // marshalled back to the main thread.
                await Task.Delay(250).ContinueWith(t1 =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();

                    });
                });
                this.BindingContext = this.model;
                // Each order gets 100 units of height plus 1; three orders give 301. This assumes
                // a fixed 100-unit row, so the list itself does not scroll.
                orderList.HeightRequest = Convert.ToInt32(model.invoicedetails.Orderlist.Count) * 100 + 1;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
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
        /// <summary>
        /// The loading message is the Arabic text shown to the user while data loads.
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("تحميل البيانات");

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
