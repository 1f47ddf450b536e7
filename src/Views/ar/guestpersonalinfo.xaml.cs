/*
 * Collects a guest's shipping name, phone, email, city, address and country before checkout,
 * prefilling them from a locally stored settings record and writing them back there. OnAppearing
 * builds the checkoutforguestviewmodel, binds it and fills the fields. save validates the input,
 * copies it onto the view model's shoppingcartitems order and opens paymentmethodforguest with
 * that order. back stores the fields and pops the page, and countrychanged clears the view model's
 * calculationlistforguest. A popup overlay shows validation messages and PopUpOkButton closes it.
 */
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class guestpersonalinfo : ContentPage
    {
        /// <summary>
        /// Created and bound in OnAppearing; save and countrychanged read the same object back
        /// through BindingContext.
        /// </summary>
        public checkoutforguestviewmodel model;

        public guestpersonalinfo()
        {

            try
            {
                InitializeComponent();
                // The validation popup starts hidden; save shows it and PopUpOkButton hides it
                // again.
                popup.IsVisible = false;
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
                // When offline, the network error page is pushed and no view model is bound, so
                // the fields stay empty.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // A new view model is built each time the page appears, so the country list
                    // and picker selection are reloaded on every return to this page.
                    model = new checkoutforguestviewmodel();
                    BindingContext = model;
                    // Preselects the country entry whose country_id is 222 as the default; if
                    // several entries matched, the last one would stay selected.
                    foreach (var item in model.CountryList)
                    {
                        if (item.country_id == 222)
                        {
                            int itemIndex = model.CountryList.IndexOf(item);
                            picker.SelectedIndex = itemIndex;
                        }
                    }
                    dbconnection db = new dbconnection();
                    settings settings = new settings();

                    // The stored values are read only when the local store holds at least one
                    // record.
                    if (settings != null && db.GetCount() > 0)
                    {
                        settings = db.GetToken();

                        // A stored field is copied into its entry unless it is empty or holds the
                        // literal text "(null)"; any other value replaces what the entry showed.
                        if (settings.shipping_name != "" && settings.shipping_name != "(null)")
                        {
                            txtFullName.Text = settings.shipping_name;
                        }
                        if (settings.shipping_city != "" && settings.shipping_city != "(null)")
                        {
                            txtCity.Text = settings.shipping_city;
                        }
                        if (settings.shipping_address != "" && settings.shipping_address != "(null)")
                        {
                            txtAddress.Text = settings.shipping_address;
                        }
                        if (settings.personal_email != "" && settings.personal_email != "(null)")
                        {
                            txtEmail.Text = settings.personal_email;
                        }
                        if (settings.phone_number != "" && settings.phone_number != "(null)")
                        {
                            txtPhone.Text = settings.phone_number;
                        }
                        // A nonzero stored country_id replaces the default selection made above
                        // with the matching entry in CountryList.
                        if (settings.country_id != 0)
                        {
                            Countries _countries = new Countries();
                            foreach (var item in model.CountryList)
                            {
                                if (item.country_id == settings.country_id)
                                {
                                    int itemIndex = model.CountryList.IndexOf(item);
                                    picker.SelectedIndex = itemIndex;
                                }
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        public void save(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // Stays 0 when the email is null or matches the pattern, and becomes 1 only
                    // for a non-null email that fails it.
                    int emailvalidation = 0;
                    checkoutforguestviewmodel model = BindingContext as checkoutforguestviewmodel;
                    order_details order_details = new order_details();
                    orders orderrecord = new orders();


                    Regex EmailRegex = new Regex("^([\\w\\.\\-]+)@([\\w\\-]+)((\\.(\\w){2,})+)$");
                    var email = txtEmail.Text;
                    if (email != null)
                    {
                        if (EmailRegex.IsMatch(email))
                        {
                            emailvalidation = 0;
                        }
                        else
                        {
                            emailvalidation = 1;
                        }
                    }

                    // Any empty or null field, a missing country or a bad email keeps the user on
                    // this page.
                    if (txtFullName.Text == null || txtPhone.Text == null || txtCity.Text == null || txtAddress.Text == null ||
                        txtEmail.Text == null ||

                        picker.SelectedIndex == -1
                        || emailvalidation == 1 ||
                        txtFullName.Text == "" || txtPhone.Text == "" || txtCity.Text == ""
                       || txtAddress.Text == "" || txtEmail.Text == "")
                    {

                        // Checks run in the order name, phone, email present, email format, city,
                        // address, country, and only the first failure's message is shown; for
                        // example, with both name and city empty only the name message appears.
                        if (txtFullName.Text == null || txtFullName.Text == "")
                        {
                            poptext.Text = "يرجى ادخال الاسم";
                            popup.IsVisible = true;
                        }
                        else if (txtPhone.Text == null || txtPhone.Text == "")
                        {
                            poptext.Text = "يرجى ادخال رقم الاتصال";
                            popup.IsVisible = true;
                        }
                        else if (txtEmail.Text == null || txtEmail.Text == "")
                        {
                            poptext.Text = "يرجى ادخال بريد الكتروني صحيح";
                            popup.IsVisible = true;
                        }
                        else if (emailvalidation == 1)
                        {
                            poptext.Text = "يرجى ادخال بريد الكتروني صحيح";
                            popup.IsVisible = true;
                        }
                        else if (txtCity.Text == null || txtCity.Text == "")
                        {
                            poptext.Text = "يرجى ادخال المدينة";
                            popup.IsVisible = true;
                        }
                        else if (txtAddress.Text == null || txtAddress.Text == "")
                        {
                            poptext.Text = "يرجى ادخال العنوان";
                            popup.IsVisible = true;
                        }
                        else if (picker.SelectedIndex == -1)
                        {
                            poptext.Text = "يرجى اختيار بلد الاقامة";
                            popup.IsVisible = true;
                        }

                    }
                    else
                    {
                        // The order sent to payment is the view model's shoppingcartitems value,
                        // replacing the empty orders object created above.
                        orderrecord = model.shoppingcartitems;
                        orderrecord.order_id = model.shoppingcartitems.order_id;
                        orderrecord.order_sid = model.shoppingcartitems.order_sid;
                        // After the loop order_sid holds the last detail's order_sid; with details
                        // A then B it ends as B, and with no details it keeps the header's value.
                        foreach (var item in model.shoppingcartitems.OrderDetailsList)
                        {
                            orderrecord.order_sid = item.order_sid;
                        }

                        orderrecord.shipping_name = txtFullName.Text;
                        if (model.calculationlistforguest != null)
                        {
                            orderrecord.guest_user_id = model.calculationlistforguest.guest_user_id;
                        }

                        orderrecord.phone_number = txtPhone.Text;
                        orderrecord.email = txtEmail.Text;
                        orderrecord.shipping_city = txtCity.Text;
                        orderrecord.shipping_address = txtAddress.Text;

                        // The picker's country takes precedence; the calculationlistforguest
                        // country is used only when nothing is selected.
                        Countries _country = picker.SelectedItem as Countries;
                        if (_country != null)
                        {
                            orderrecord.shipping_country = _country.country_en;
                            orderrecord.country_id = _country.country_id;
                        }
                        // countrychanged sets calculationlistforguest to null, so after a country
                        // change this fallback cannot apply.
                        if (model.calculationlistforguest != null && _country == null)
                        {
                            orderrecord.shipping_country = model.calculationlistforguest.shipping_country;
                            orderrecord.country_id = model.calculationlistforguest.country_id;
                        }
                        dbconnection db = new dbconnection();
                        settings settings = new settings();
                        // Writing the entered details back to the local store lets OnAppearing
                        // prefill them next time.
                        if (settings != null && db.GetCount() > 0)
                        {
                            settings = db.GetToken();
                            restservice restservice = new restservice();
                            settings.shipping_name = txtFullName.Text;
                            settings.shipping_city = txtCity.Text;
                            settings.shipping_address = txtAddress.Text;
                            settings.phone_number = txtPhone.Text;
                            settings.personal_email = txtEmail.Text;
                            // Uses the country already resolved for the order, so the picker or
                            // the fallback value is what gets stored.
                            settings.country_id = orderrecord.country_id;
                            db.updatepersonaldetails(settings);
                        }
                        // The order carrying the guest's details is passed into the payment page's
                        // constructor.
                        Navigation.PushAsync(new paymentmethodforguest(orderrecord));

                    }
                }
            }

            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Saves the current entries to the local store before leaving, so going back keeps what
        /// the guest typed even if it would fail validation.
        /// </summary>
        public void back(object sender, EventArgs e)
        {
            try
            {
                dbconnection db = new dbconnection();
                settings settings = new settings();
                if (settings != null && db.GetCount() > 0)
                {
                    settings = db.GetToken();
                    restservice restservice = new restservice();
                    settings.shipping_name = txtFullName.Text;
                    settings.shipping_city = txtCity.Text;
                    settings.shipping_address = txtAddress.Text;
                    settings.phone_number = txtPhone.Text;
                    settings.personal_email = txtEmail.Text;
                    // The stored country_id changes only when a picker item is selected; otherwise
                    // the stored value stays as it was.
                    Countries _country = picker.SelectedItem as Countries;
                    if (_country != null)
                    {
                        settings.country_id = _country.country_id;
                    }
                    db.updatepersonaldetails(settings);
                }
                // Pops through the application's main page navigation stack rather than this
                // page's Navigation property.
                Application.Current.MainPage.Navigation.PopAsync();
            }

            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public void countrychanged(object sender, EventArgs e)
        {
            try
            {
                // Pushing the network error page does not return early, so calculationlistforguest
                // is still cleared when offline.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                }
                var itemchanged = picker.SelectedItem;
                checkoutforguestviewmodel model = BindingContext as checkoutforguestviewmodel;
                // Clearing calculationlistforguest stops save from falling back to its country
                // data and guest_user_id for this order.
                if (model.calculationlistforguest != null)
                {
                    model.calculationlistforguest = null;
                }
            }

            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        public async void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        /// <summary>
        /// Shows the loading dialog and then waits one second; the dialog stays up until HideLoader
        /// is called.
        /// </summary>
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
                // Shows a modal loading indicator through Acr.UserDialogs with this text and no
                // mask type argument.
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
                // Dismisses the indicator opened by ShowLoader.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    
}
