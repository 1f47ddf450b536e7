/*
 * Shows the payment result for one order on an Arabic-language page. The constructor stores the
 * order, and each time the page appears OnAppearing checks for internet, fetches the gateway
 * status by the order's order_sid, writes it back onto the order and reveals the panel that
 * matches the status. Without internet it opens the network error page instead. The home and
 * support handlers open English or Arabic pages depending on the app language. ShowLoader and
 * HideLoader wrap the Acr.UserDialogs loading overlay used around the fetch.
 */
using DrasaVel.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Syncfusion.ListView.XForms;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.Helpers;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class paymentstatus : ContentPage
    {
        public paymentstatusviewmodel vmodel;
        /// <summary>
        /// Replaced by the order passed to the constructor, so OnAppearing reads the caller's
        /// order.
        /// </summary>
        orders model = new orders();
        String status = "";
        /// <summary>
        /// Any exception from building the page or hiding the panels is shown in an alert instead
        /// of being thrown.
        /// </summary>
        public paymentstatus(Models.ecommerce.orders order)
        {
            try
            {
                InitializeComponent();

                this.model = order;
                cap.IsVisible = false;
                await3d.IsVisible = false;
                auth.IsVisible = false;
                fail.IsVisible = false;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Runs on every appearance, so the status is fetched again each time the page is shown,
        /// for example when navigating back to it.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                ShowLoader();
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    vmodel = new paymentstatusviewmodel();
                    var service = new restservice();
                    // Called without await, so the status string is ready before the labels and
                    // panels are set below.
                    status = service.GetPaymentStatus(model.order_sid);
                    model.paymentgateway_status = status;
                    // Each label gets the same text; for an order_id of 42 the text is "رقم الطلب
                    // 42".
                    order1.Text = "رقم الطلب " + Convert.ToString(model.order_id);
                    order2.Text = "رقم الطلب " + Convert.ToString(model.order_id);
                    order3.Text = "رقم الطلب " + Convert.ToString(model.order_id);
                    order4.Text = "رقم الطلب " + Convert.ToString(model.order_id);
                    order5.Text = "رقم الطلب " + Convert.ToString(model.order_id);
                    // Matching is exact and case-sensitive. Any other value, including null or an
                    // empty string, falls through to the failure panel. The panel of an earlier
                    // appearance is hidden first, so only the latest result shows.
                    cap.IsVisible = false;
                    await3d.IsVisible = false;
                    auth.IsVisible = false;
                    start.IsVisible = false;
                    fail.IsVisible = false;
                    if (model.paymentgateway_status == "CAPTURED")
                    {
                        cap.IsVisible = true;
                    }
                    else if (model.paymentgateway_status == "AWAIT_3DS")
                    {
                        await3d.IsVisible = true;
                    }
                    else if (model.paymentgateway_status == "AUTHORISED")
                    {
                        auth.IsVisible = true;
                    }
                    else if (model.paymentgateway_status == "STARTED")
                    {
                        start.IsVisible = true;
                    }
                    else
                    {
                        fail.IsVisible = true;
                    }

                    // The continuation after the 250 ms delay runs off the UI thread, so
                    // HideLoader is sent back to the main thread because the overlay is UI.
                    await Task.Delay(250).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    }));
                    // A new view model is created and bound on each appearance.
                    this.BindingContext = vmodel;
                }
                else
                {
                    // The overlay is closed before the push so it does not cover the network error
                    // page.
                    HideLoader();
                    await Navigation.PushAsync(new networkerror());
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the status fetch as well, closing the overlay before the
                // alert.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public void home(object sender, EventArgs e)
        {
            try
            {
                // English goes to the English tab home view; any other language goes to the Arabic
                // home page.
                if (App.AppCurrentLanguage == AppLanguage.English)
                {

                    Navigation.PushAsync(new en.TabPages.HomeView());
                }
                else
                {
                    Navigation.PushAsync(new homepage());

                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public void support(object sender, EventArgs e)
        {
            try
            {
                // Same language rule as home: English opens the English contact page, any other
                // language opens the Arabic one.
                if (App.AppCurrentLanguage == AppLanguage.English)
                {
                    Navigation.PushAsync(new en.contactus());
                }
                else
                {
                    Navigation.PushAsync(new Views.ar.contactus());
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
                // The loading text is Arabic, matching this page's language.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات", null);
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
