using Acr.UserDialogs;
using DrasaVel.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Auth;
using Newtonsoft.Json.Linq;
using Syncfusion.Data.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Syncfusion.DataSource;
using DrasaVel.Views.en;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class orderdetails : ContentPage
    {
        public orderdetailsviewmodel model;
        public string ordersid;

        public orderdetails(string sid)
        {
            try
            {
                InitializeComponent();
                ordersid = sid;
                // All three status icons start hidden until OnAppearing sets them from the loaded
                // order.
                confirm.IsVisible = false;
                pend.IsVisible = false;
                unpaid.IsVisible = false;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Runs on every appearance, so the order is reloaded each time. Errors are shown as an
        /// alert because this async void method cannot pass them to its caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                //Connection Check
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // With no internet access the offline page is pushed and nothing is loaded.
                    // Each later appearance checks again.
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ShowLoader();
                    // The view model is built with the order id passed to the constructor before
                    // the status icons read its orderdetails.
                    model = new orderdetailsviewmodel(ordersid);
                    // The loader is hidden 250 ms after the view model has been built. The
                    // continuation runs off the UI thread, so hiding is marshalled back to the
                    // main thread.
                    await Task.Delay(250).ContinueWith(arg =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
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
                    this.BindingContext = model;
                    // The list gets a fixed height of 100 per item plus 1, so three items give
                    // 301. The page then lays out the whole list instead of letting it scroll on
                    // its own.
                    orderList.HeightRequest = Convert.ToInt32(model.orderdetails.OrderDetailsList.Count) * 100 + 1;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        private async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }
        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("تحميل البيانات");
        }
        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
