/*
 * Shows a list of invoices after an internet check, with a loading dialog while the view model is
 * built, then marks each invoice as paid or not paid and binds the model to the page. Tapping an
 * invoice opens its details page by invoice_sid. Loader helpers wrap the Acr.UserDialogs loading
 * dialog, and errors surface as alerts.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using DrasaVel.ViewModel;
using Acr.UserDialogs;
using DrasaVel.Helpers;
using Xamarin.Essentials;
using DrasaVel.Models.ecommerce;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class invoicelist : ContentPage
    {
       /// <summary>
       /// Rebuilt each time the page appears and then used as the page's BindingContext.
       /// </summary>
       public invoiceviewmodel model;
        public invoicelist()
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
                // When offline, the network error page is pushed and the method returns, so the
                // model and binding stay as they were.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {

                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();

                model = new invoiceviewmodel();
                // The hide runs on the main thread because a ContinueWith continuation may run on
                // a background thread. The model is already built by then.
                await Task.Delay(250).ContinueWith(task =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                       HideLoader();
                    });
                });
                // A null InvoiceList skips the flag setup, but the model is still bound below.
                if (model.InvoiceList != null)
                {
                    foreach (invoices item in model.InvoiceList)
                    {
                        // Only is_paid equal to 1 counts as paid. For example, 0 or 2 gives "Not
                        // Paid" with unpaidflag true. The two flags are always opposite.
                        if (item.is_paid == 1)
                        {
                            item.paid_status_text = "Paid";
                            item.paidflag = true;
                            item.unpaidflag = false;
                        }
                        else
                        {
                            item.paid_status_text = "Not Paid";
                            item.paidflag = false;
                            item.unpaidflag = true;
                        }
                    }
                }
                this.BindingContext = model;
            }
            catch (Exception ex)
            {
                // Closes a loader that ShowLoader may have left open before the failure.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Shows the loader for one second and then hides it.
        /// </summary>
        private async void LoadData()
        {
          
            try
            {
                ShowLoader();
                await Task.Delay(1000);
                HideLoader();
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
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات");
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
        /// <summary>
        /// Handles taps on the Syncfusion list. The tapped item's data is read as an invoices
        /// object.
        /// </summary>
        public void invoiceList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {

                    // Not awaited, because this handler returns void.
                    Navigation.PushAsync(new networkerror());
                    return;
                }
               // The invoice_sid is passed to the invoicedetails constructor.
               var invoiceno=(e.ItemData as invoices).invoice_sid;
                Navigation.PushAsync(new invoicedetails(invoiceno));
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        
    }
}
