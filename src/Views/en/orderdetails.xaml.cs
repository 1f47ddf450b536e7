using Acr.UserDialogs;
using DrasaVel.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class orderdetails : ContentPage
    {
        /// <summary>
        /// Created on each appearance, so it always holds the order as loaded for the most recent
        /// visit to the page.
        /// </summary>
        public orderdetailsviewmodel model;
        public string ordersid;
        public orderdetails(string sid)
        {
            try
            {
                InitializeComponent();
                ordersid = sid;
                // All three status labels start hidden, and OnAppearing decides which one to show.
                confirm.IsVisible = false;
                pend.IsVisible = false;
                unpaid.IsVisible = false;
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Any state other than full internet access counts as offline, so the page stops
                // here and never builds the model.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                model = new orderdetailsviewmodel(ordersid);
                // The loader stays up for at least 250 ms, and hiding it is marshalled back to the
                // main thread because the continuation may run elsewhere.
                await Task.Delay(250).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(
                        () =>
                        {
                            HideLoader();
                        });
                });
                if (model.orderdetails.is_paid == 1)
                {
                    unpaid.IsVisible = false;
                }
                else
                {
                    unpaid.IsVisible = true;
                }
                // This branch always hides unpaid, so the paid check above never decides what is
                // finally shown.
                if (model.orderdetails.is_confirmed == 1)
                {
                    confirm.IsVisible = true;
                    pend.IsVisible = false;
                    unpaid.IsVisible = false;
                }
                else
                {
                    confirm.IsVisible = false;
                    pend.IsVisible = true;
                    unpaid.IsVisible = false;
                }
                BindingContext = model;
                // Each item gets 100 units of height plus 1, so 3 items request 301.
                orderList.HeightRequest = Convert.ToInt32((Convert.ToInt32(model.orderdetails.OrderDetailsList.Count) * 100) + 1);
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", e.Message, "Ok");
            }
        }
        private async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }
        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..", null);
        }
        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
