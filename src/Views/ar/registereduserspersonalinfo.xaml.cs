/*
 * Code-behind for a checkout page where a signed-in user enters shipping details before paying.
 * OnAppearing checks for internet access, shows a brief loader and binds a new
 * checkoutforregisteredusersviewmodel as the page's BindingContext; the other handlers read that
 * view model back from BindingContext. save validates the form, showing the in-page popup for the
 * first problem it finds. When the form is valid, save writes the shipping details onto the cart's
 * order, sends them to the server through restservice and opens the payment page. countrychanged
 * resets the tax data and payment methods whenever the picked country changes.
 */
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class registereduserspersonalinfo : ContentPage
    {
        //--------------------------------------------------------------First Session---------------//
        //--------------------------------------------------------------------------------------------//
        public checkoutforregisteredusersviewmodel model;
        /// <summary>
        /// The popup overlay starts hidden and is shown only by a failed validation in save.
        /// </summary>
        public registereduserspersonalinfo()
        {
            try
            {
                //---------------Comples Component----------//
                InitializeComponent();
                popup.IsVisible = false;
                //---------------Comples Component----------//
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //--------------------------------------------------------------First Session---------------//
        //--------------------------------------------------------------------------------------------//
        protected async override void OnAppearing()
        {
            try
            {
                // Any time the device is offline, the network error page is pushed and no view
                // model is built; because OnAppearing runs again when the page reappears, the load
                // is retried then.
                base.OnAppearing();
                //-------------------------check connection----------------------//
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ShowLoader();
                    //---------------------------------Check connection--------------------------//
                    //This is a loader for the screen and we cannot remove it, because it is applied on the page.
                    model = new checkoutforregisteredusersviewmodel();
                    // The continuation runs off the UI thread, so hiding the dialog is marshalled
                    // to the main thread. Awaiting this task only queues that hide, so the
                    // BindingContext is assigned after the 250 ms wait, possibly before the loader
                    // has actually closed.
                    await Task.Delay(250).ContinueWith((arg) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                        });
                    });
                    BindingContext = model;
                }
            }
            catch (Exception ex)
            {
                // The loader may still be showing if creating the view model threw, so it is
                // closed before the alert.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public async void save(object sender, EventArgs e)
        {
            try
            {
                restservice service = new restservice();

                //--------------------------------check network access-------------------//
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // 0 means the e-mail passed the format check or was null, and 1 means it
                    // failed the format check.
                    int emailvalidation = 0;
                    string emailtext = "";
                    //---------------------------------------Model----------//
                    checkoutforregisteredusersviewmodel modelview = this.BindingContext as checkoutforregisteredusersviewmodel;
                    //---------------------------------------Model----------//
                    //-------------------Regular expression for Validating for email----------------------//
                    Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                    //---------------------------------------------------------email-----------//
                    emailtext = txtEmail.Text;
                    // A null e-mail skips the format check and leaves emailvalidation at 0; the
                    // IsNullOrEmpty test below still rejects it.
                    if (emailtext != null)
                    {
                        if (regex.IsMatch(emailtext))
                        {
                            emailvalidation = 0;
                        }
                        else
                        {
                            emailvalidation = 1;
                        }
                    }
                    //-------------------Regular expression for Validating for email----------------------//
                    string Name = "";
                    string PhoneNumber = "";
                    string city = "";
                    string Address = "";
                    string email = "";
                    int country = 0;
                    //---------------------------------Get address string----------------------------//
                    Name = txtFullName.Text;
                    PhoneNumber = txtPhone.Text;
                    city = txtCity.Text;
                    Address = txtAddress.Text;
                    email = txtEmail.Text;
                    // SelectedIndex is -1 while no country is picked, which the check below treats
                    // as missing.
                    country = pickercountry.SelectedIndex;
                    //---------------------------------Get address string----------------------------//
                    if (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(PhoneNumber) || string.IsNullOrEmpty(city) || string.IsNullOrEmpty(Address) || string.IsNullOrEmpty(email) || country == -1 || emailvalidation == 1)
                    {
                        // Every failure in the combined test is matched by one of these checks.
                        // They run in a fixed order: name, phone, empty e-mail, e-mail format,
                        // city, address, then country. So each failed save shows one popup, for
                        // the first failing field in that order.
                        if (txtFullName.Text == null || txtFullName.Text == "")
                        {
                            poptext.Text = "يرجى ادخال الاسم";
                            popup.IsVisible = true;
                            return;
                        }

                        if (txtPhone.Text == null || txtPhone.Text == "")
                        {
                            poptext.Text = "يرجى ادخال رقم الاتصال";
                            popup.IsVisible = true;
                            return;
                        }

                        if (txtEmail.Text == null || txtEmail.Text == "")
                        {
                            poptext.Text = "يرجى ادخال بريد الكتروني صحيح";
                            popup.IsVisible = true;
                            return;
                        }

                        if(emailvalidation == 1)
                        {
                            poptext.Text = "يرجى ادخال بريد الكتروني صحيح";
                            popup.IsVisible = true;
                            return;
                        }

                        if (txtCity.Text == null || txtCity.Text == "")
                        {
                            poptext.Text = "يرجى ادخال المدينة";
                            popup.IsVisible = true;
                            return;
                        }

                        if (txtAddress.Text == null || txtAddress.Text == "")
                        {
                            poptext.Text = "يرجى ادخال العنوان";
                            popup.IsVisible = true;
                            return;
                        }

                        if (pickercountry.SelectedIndex == -1)
                        {
                            poptext.Text = "يرجى اختيار بلد الاقامة";
                            popup.IsVisible = true;
                            return;
                        }
                    }
                    else
                    { 
                        order_details model = new order_details();
                        orders ModelToSave = new orders();
                        // The order that is sent starts from the view model's cart order, not from
                        // the empty orders created on the line above.
                        ModelToSave = modelview.shoppingcartitems;
                        ModelToSave.order_id = modelview.shoppingcartitems.order_id;
                        ModelToSave.order_sid = modelview.shoppingcartitems.order_sid;
                        // After the loop, order_sid holds the value from the last detail line; if
                        // the list is empty it keeps the cart order's own order_sid.
                        foreach (var item in modelview.shoppingcartitems.OrderDetailsList)
                        {
                            ModelToSave.order_sid = item.order_sid;
                        }

                        //------------------------Get userid-----------------------//
                        dbconnection Database = new dbconnection();
                        settings LoggedinUser = new settings();
                        // The user id comes from the locally stored token; when GetToken returns
                        // null, user is left as it was on the cart order.
                        LoggedinUser = Database.GetToken();
                        if (LoggedinUser != null)
                        {
                            ModelToSave.user = LoggedinUser.userid;
                        };

                        ModelToSave.shipping_name = Name;
                        ModelToSave.phone_number = PhoneNumber;
                        ModelToSave.email = email;
                        ModelToSave.shipping_city = city;
                        ModelToSave.shipping_address = Address;
                        // The English country name and the country id come from the picked
                        // Countries item.
                        Countries selecteditem = pickercountry.SelectedItem as Countries;
                        if (selecteditem != null)
                        {
                            ModelToSave.shipping_country = selecteditem.country_en;
                            ModelToSave.country_id = selecteditem.country_id;
                        }
                        // The stored calculation values are used only when the picker's selection
                        // is not a Countries item. Any country change clears
                        // calculationlistforloggeduser, so after such a change this fallback never
                        // applies.
                        if (modelview.calculationlistforloggeduser != null && selecteditem == null)
                        {
                            ModelToSave.shipping_country = modelview.calculationlistforloggeduser.shipping_country;
                            ModelToSave.country_id = modelview.calculationlistforloggeduser.country_id;
                        }
                        // The payment page gets no arguments and reads the shipping details back
                        // from the server, so they are saved on the order first.
                        await service.UpdateShippingAddress(ModelToSave);
                        // Navigation happens only after the update call has completed; if it
                        // throws, the catch below shows the message and the page stays open.
                        await Navigation.PushAsync(new paymentforregistereduser());

                    }

                }
            }
            catch (Exception ex)
            {
                // Errors from validation, the database lookup, the service call or navigation all
                // end up in this alert.
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void countrychanged(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // PushAsync is not awaited because this handler is synchronous.
                    Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // selecteditem is null when nothing is picked or the item is not a Countries
                    // object.
                    Countries selecteditem = pickercountry.SelectedItem as Countries;
                    //---------------------------------------------Get the model view--------------//
                    checkoutforregisteredusersviewmodel viewmodel = this.BindingContext as checkoutforregisteredusersviewmodel;
                    //--------------------------------delete tax if the country went to international country
                    if (viewmodel.calculationlistforloggeduser != null)
                    {
                        // Clearing the calculation data drops any tax worked out for the previous
                        // country.
                        viewmodel.calculationlistforloggeduser = null;
                    }
                    if (viewmodel.paymentmethodsList != null)
                    {
                        // The existing list is cleared in place rather than replaced, so the view
                        // model keeps the same list instance.
                        viewmodel.paymentmethodsList.Clear();
                    }
                    if (selecteditem != null)
                    {
                         
                            // Whatever country is picked, the only payment method offered is
                            // credit card. The loop turns each name into an orders object with
                            // payment_method_text set, so with this one-item array exactly one
                            // entry is added.
                            var paymentmethodsarray = new[] { "Credit card" };
                            List<string> methods = paymentmethodsarray.ToList();
                            var methodcount = methods.Count();
                            for (var i = 0; i < methodcount; i++)
                            {
                                var method = new orders();
                                method.payment_method_text = paymentmethodsarray[i];
                                viewmodel.paymentmethodsList.Add(method);
                            }
                      
                    }

                }
            }
            catch (Exception ex)
            {
                // The alert is not awaited because this handler is synchronous.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
         
        //-------------------------------Pop up Session--------------------------------------------//
        //------------------------------------------------------------------------------------//
        public async void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {
                // Hiding the overlay is all that is needed to dismiss the popup; poptext keeps its
                // last message until save overwrites it.
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        //------------------------------Pop up Session--------------------------------------------//
        //-----------------------------------------------------------------------------------------//
        //---------------------------------Loader function----------//
        private async void LoadData()
        {
            // Shows the shared loading dialog and then waits 1000 ms; it does not hide the dialog
            // itself.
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
                // Uses the process-wide Acr.UserDialogs instance with the loading title shown here
                // and no mask type, so HideLoader closes this same dialog.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("تحميل البيانات", null);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        public void HideLoader()
        {
            try
            {
                // Closes whatever loading dialog the shared UserDialogs instance is currently
                // showing, including one opened by ShowLoader.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();

            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        //---------------------------------Loader function----------//
    }
}
