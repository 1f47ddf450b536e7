/*
 * Shows a list of invoices. Each time the page appears, it checks for internet access and opens
 * the network error page if there is none. Otherwise it builds an invoice view model, marks each
 * invoice as paid or not paid from its is_paid value, and binds the model to the page. A loading
 * dialog covers this step. Tapping an invoice opens its details page by id, also only when
 * internet is available.
 */
using Acr.UserDialogs;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Syncfusion.ListView.XForms;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class invoicelist : ContentPage
    {
        /// <summary>
        /// A new model replaces this one on every appearance with internet, so it stays null until
        /// then.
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
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // Returning here means the loader has not been shown yet, so no dialog is left
                    // open.
                    await Navigation.PushAsync(new networkerror()); return;
                }
                ShowLoader();
                model = new invoiceviewmodel();

                // The loader is hidden about 250 ms later. The continuation may run off the UI
                // thread, so the hide call is sent to the main thread.
                await Task.Delay(250).ContinueWith(t =>
               {
                   Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                   {
                       HideLoader();

                   });
               });
                if (model.InvoiceList != null)
                {
                    foreach (invoices invoice in model.InvoiceList)
                    {
                        // Only the value 1 counts as paid, and any other value, such as 0, gives
                        // "Not Paid". The two flags are always opposites.
                        if (invoice.is_paid == 1)
                        {
                            invoice.paid_status_text = "Paid";
                            invoice.paidflag = true;
                            invoice.unpaidflag = false;
                        }
                        else
                        {
                            invoice.paid_status_text = "Not Paid";
                            invoice.paidflag = false;
                            invoice.unpaidflag = true;
                        }
                    }
                }
                // The binding is set after the flags, so the list shows the computed status.
                BindingContext = model;
            }
            catch (Exception ex)
            {

                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Keeps the loading dialog up for about one second.
        /// </summary>
        private async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
            HideLoader();
        }
        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..");
        }
        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
        public void invoiceList_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                    return;
                }
                // If ItemData is not an invoices object, the cast yields null and reading
                // invoice_sid throws, which the catch shows as an alert.
                string id = (e.ItemData as invoices).invoice_sid;
                Navigation.PushAsync(new invoicedetails(id));
            }
            catch (Exception ex)
            {

                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
    }
}
