/*
 * Lets a guest edit the shipping details of an order and then moves on to the guest payment page.
 * The constructor stores the order and creates the view model. OnAppearing checks connectivity,
 * hands the order to the view model, records where the order's country sits in the country list,
 * and only then sets the binding context. The edit handler takes the country from the picker,
 * checks the required fields in a fixed order, sends the shipping address to the server, and
 * passes the order on to the payment page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class editguestuser : ContentPage
    {
        /// <summary>
        /// Becomes the BindingContext in OnAppearing; it supplies CountryList and holds the order
        /// as guestdetails.
        /// </summary>
        public editguestuserviewmodel vmmodel;
        public ObservableCollection<Countries> CountryList { get; set; }
        /// <summary>
        /// Replaced by the constructor argument; edit validates this object and sends it to the
        /// server.
        /// </summary>
        orders model = new orders();
        public editguestuser(orders order)
        {
            // Any exception while building the page is shown in an alert instead of propagating.
            try
            {
                InitializeComponent();
                this.model = order;
                vmmodel = new editguestuserviewmodel();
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
                // Without internet the network error page is pushed and binding is skipped.
                if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                this.ShowLoader();
                vmmodel.guestdetails = model;
                // Finds the order's country in CountryList and stores its position; e.g.
                // country_id 5 as the third entry gives index 2. If nothing matches, index is left
                // unchanged; if several match, the last one wins.
                int selectedvalue = vmmodel.guestdetails.country_id;
                Countries obj = new Countries();
                foreach (var item in vmmodel.CountryList)
                {
                    if (item.country_id == selectedvalue)
                    {
                        int index = vmmodel.CountryList.IndexOf(item);
                        vmmodel.guestdetails.index = index;
                    }
                }
                // Waits 250 ms, then hides the loader through BeginInvokeOnMainThread, since the
                // continuation is not guaranteed to run on the UI thread.
                await Task.Delay(250).ContinueWith(arg =>
                { Device.BeginInvokeOnMainThread(() => { HideLoader(); }); });
                // Set after index is assigned, so the binding sees the computed position.
                BindingContext = vmmodel;
            }
            catch (Exception ex)
            {
                // Hides the loader before the alert so the alert is not left behind the loading
                // indicator.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public async void edit(object sender, EventArgs e)
        {
            try
            {

                if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                // The picker choice overrides the order's country_id; with no choice the old value
                // stays and the index check below rejects the form.
                var item = picker.SelectedItem as Countries;
                if (item != null)
                {
                    model.country_id = item.country_id;
                }
                // Fields are checked in order, and the first one that is null or empty shows its
                // message in the popup and stops the save; whitespace-only text passes.
                if (model.shipping_name == null || model.shipping_name == "")
                {
                    poptextwarn.Text = "يرجى ادخال الاسم";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (model.phone_number == null || model.phone_number == "")
                {
                    poptextwarn.Text = "يرجى ادخال رقم الاتصال";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (model.email == null || model.email == "")
                {
                    poptextwarn.Text = "يرجى ادخال بريد الكتروني صحيح";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (model.shipping_city == null || model.shipping_city == "")
                {
                    poptextwarn.Text = "يرجى ادخال المدينة";
                    popupwarn.IsVisible = true;
                    return;
                }
                // A SelectedIndex of -1 means no country is chosen.
                if (picker.SelectedIndex == -1)
                {
                    poptextwarn.Text = "يرجى اختيار بلد الاقامة";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (model.shipping_address == null || model.shipping_address == "")
                {
                    poptextwarn.Text = "يرجى ادخال العنوان";
                    popupwarn.IsVisible = true;
                    return;
                }
                // The payment page opens only if the update finishes without throwing; a failure
                // goes to the alert instead.
                restservice _client = new restservice();
                await _client.UpdateShippingAddress(model);
                await Navigation.PushAsync(new paymentmethodforguest(model));
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }

        public async void PopUpOkwarnButton(object sender, EventArgs e)
        {
            try
            {
                // Closes the validation popup opened by edit.
                popupwarn.IsVisible = false;
            }
            catch (Exception ex)
            {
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
                throw ex;
            }
        }
        /// <summary>
        /// Shows the Acr.UserDialogs loading indicator; HideLoader closes it, and errors from
        /// either go back to the caller.
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات");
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
