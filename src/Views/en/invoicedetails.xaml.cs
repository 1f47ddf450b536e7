using System;
using System.Threading.Tasks;
using DrasaVel.ViewModel;
using DrasaVel.Views.ar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class invoicedetails : ContentPage
    {
        public invoicedetailsviewmodel model;
        public String invoiceid;
        public invoicedetails (string id)
        {
            try
            {
                InitializeComponent ();
                invoiceid = id;
            }
            catch(Exception err)
            {
                // The constructor cannot await, so this alert is not awaited.
                DisplayAlert("Error", err.Message, "Ok");
            }
        }
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Without an internet connection the page pushes the network error page and
                // returns before the view model is built.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                model = new invoicedetailsviewmodel(invoiceid);
                // The loader is hidden on the main thread because the continuation runs on a
                // background thread, and UI calls must be made from the main thread.
                await Task.Delay(250).ContinueWith(arg =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });
                this.BindingContext = model;
                // Each row is given 100 units of height, plus 1, so the list shows every row
                // without scrolling; for example, 3 orders give a height of 301.
                orderList.HeightRequest = (Convert.ToInt32(model.invoicedetails.Orderlist.Count) * 100) + 1;
            }
            catch (Exception err)
            {
                await DisplayAlert("Error", err.Message, "Ok");
            }
        }
        async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }
        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..");
        }
        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
