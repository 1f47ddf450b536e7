/*
 * Guest checkout step that collects shipping name, phone, email, city, address and country, checks
 * them, and hands the order on to the guest payment page. Each time the page appears, OnAppearing
 * builds a fresh checkoutforguestviewmodel as the binding context, pre-selects a default country,
 * and fills the entries from the locally stored settings record. save and countrychanged both read
 * that binding context, so they depend on OnAppearing having run with internet access. save and
 * back write the entries back to the settings record, so later visits are pre-filled. Validation
 * errors go to the in-page popup, which PopUpOkButton hides.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class guestpersonalinfo : ContentPage
    {
        /// <summary>
        /// Replaced with a new instance on every OnAppearing that has internet access, and also set
        /// as BindingContext, which the handlers read.
        /// </summary>
        public checkoutforguestviewmodel model;

        public guestpersonalinfo()
        {
            try
            {
                InitializeComponent();
                // The popup starts hidden. save shows it with a message and PopUpOkButton hides it
                // again.
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Without internet the network error page is pushed and no view model is created,
                // so the entries stay empty and BindingContext is not set.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    model = new checkoutforguestviewmodel();
                    this.BindingContext = model;

                    // Selects the country whose id is 222 as the default, for example index 5 if
                    // that country sits sixth in CountryList. The loop does not stop at the first
                    // match. The stored country below overrides this choice.
                    foreach (Countries item in model.CountryList)
                    {
                        if (item.country_id == 222)
                        {
                            int pos = model.CountryList.IndexOf(item);
                            picker.SelectedIndex = pos;
                        }
                    }

                    dbconnection dbcon = new dbconnection();
                    settings tokendata = new settings();
                    // tokendata was just constructed, so this test depends only on GetCount, that
                    // is, on at least one stored settings row.
                    if (tokendata != null && dbcon.GetCount() > 0)
                    {
                        tokendata = dbcon.GetToken();
                        // Empty strings are skipped, so the entry keeps its current text. A null
                        // value passes this test and is assigned to the entry.
                        if (tokendata.shipping_name != "")
                        {
                            txtFullName.Text = tokendata.shipping_name;
                        }
                        if (tokendata.shipping_city != "")
                        {
                            txtCity.Text = tokendata.shipping_city;
                        }
                        if (tokendata.shipping_address != "")
                        {
                            txtAddress.Text = tokendata.shipping_address;
                        }
                        if (tokendata.personal_email != "")
                        {
                            txtEmail.Text = tokendata.personal_email;
                        }
                        if (tokendata.phone_number != "")
                        {
                            txtPhone.Text = tokendata.phone_number;
                        }
                        // A stored country_id of 0 is treated as no saved country, so the default
                        // selection from above stays.
                        if (tokendata.country_id != 0)
                        {
                            foreach (Countries item in model.CountryList)
                            {
                                if (item.country_id == tokendata.country_id)
                                {
                                    int pos = model.CountryList.IndexOf(item);
                                    picker.SelectedIndex = pos;
                                }
                            }
                        }
                        
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void save(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    this.Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // EmailCheck becomes 1 only when there is text that fails the pattern. Null
                    // text leaves it 0 and is caught by the null checks below.
                    int EmailCheck = 0;
                    checkoutforguestviewmodel viewmodel = this.BindingContext as checkoutforguestviewmodel;
                    Regex rEmail = new Regex("^([\\w\\.\\-]+)@([\\w\\-]+)((\\.(\\w){2,})+)$");

                    string emailaddress = txtEmail.Text;

                    if (emailaddress != null)
                    {
                        if (rEmail.IsMatch(emailaddress))
                        {
                            EmailCheck = 0;
                        }
                        else
                        {
                            EmailCheck = 1;
                        }
                    }

                    // The outer test joins every failure. The chain inside reports only the first
                    // one, in the order name, phone, email, city, address, country. For example,
                    // with both name and city empty, only "Please enter name" is shown.
                    if ((this.txtFullName.Text == null || this.txtPhone.Text == null || this.txtCity.Text == null || this.txtAddress.Text == null || this.txtEmail.Text == null) || (picker.SelectedIndex == -1) || (EmailCheck == 1) ||
                        (this.txtFullName.Text == "" || this.txtPhone.Text == "" || this.txtCity.Text == "" || this.txtAddress.Text == "" || this.txtEmail.Text == ""))
                    {
                        if (this.txtFullName.Text == null || this.txtFullName.Text == "")
                        {
                            poptext.Text = "Please enter name";
                            popup.IsVisible = true; 
                        }
                        else if (this.txtPhone.Text == null || this.txtPhone.Text == "")
                        {
                            poptext.Text = "Please enter contact number";
                            popup.IsVisible = true;
                        }
                        else if (this.txtEmail.Text == null || this.txtEmail.Text == "")
                        {
                            poptext.Text = "Please enter valid email";
                            popup.IsVisible = true;
                        }
                        else if (EmailCheck == 1)
                        {
                            poptext.Text = "Please enter valid email";
                            popup.IsVisible = true;
                        }
                        else if (this.txtCity.Text == null || this.txtCity.Text == "")
                        {
                            poptext.Text = "Please enter city";
                            popup.IsVisible = true;
                        }
                        else if (this.txtAddress.Text == null || this.txtAddress.Text == "")
                        {
                            poptext.Text = "Please enter address";
                            popup.IsVisible = true;
                        }
                        else if (picker.SelectedIndex == -1)
                        {
                            poptext.Text = "Please choose country";
                            popup.IsVisible = true;
                        }
                    }
                    else
                    {
                        orders orderrecord = new orders();

                        // orderrecord is the same object as viewmodel.shoppingcartitems, not a
                        // copy, so every assignment below also changes the cart held by the view
                        // model.
                        orderrecord = viewmodel.shoppingcartitems;
                        orderrecord.order_id = viewmodel.shoppingcartitems.order_id;
                        orderrecord.order_sid = viewmodel.shoppingcartitems.order_sid;
                        // After the loop, order_sid holds the order_sid of the last detail line.
                        // If OrderDetailsList is empty, the value read above is kept.
                        foreach (var item in viewmodel.shoppingcartitems.OrderDetailsList)
                        {
                            orderrecord.order_sid = item.order_sid;
                        }
                        orderrecord.shipping_name = this.txtFullName.Text;
                        // guest_user_id is copied only while calculationlistforguest exists.
                        // countrychanged sets it to null.
                        if (viewmodel.calculationlistforguest != null)
                        {
                            orderrecord.guest_user_id = viewmodel.calculationlistforguest.guest_user_id;
                        }
                        orderrecord.phone_number = this.txtPhone.Text;
                        orderrecord.email = this.txtEmail.Text;
                        orderrecord.shipping_city = this.txtCity.Text;
                        orderrecord.shipping_address = this.txtAddress.Text;

                        // The picked country takes priority. The fallback below applies only when
                        // the selection is not a Countries item.
                        Countries country = picker.SelectedItem as Countries;
                        if (country != null)
                        {
                            int country_id = country.country_id;
                            orderrecord.shipping_country = country.country_en;
                            orderrecord.country_id = country_id;
                        }

                        if (viewmodel.calculationlistforguest != null && country == null)
                        {
                            orderrecord.shipping_country = viewmodel.calculationlistforguest.shipping_country;
                            orderrecord.country_id = viewmodel.calculationlistforguest.country_id;
                        }

                        //Save sql lite tokent
                        dbconnection dbcon = new dbconnection();
                        settings tokendata = new settings();
                        // Persists the entered values so the next OnAppearing pre-fills them.
                        // country_id comes from orderrecord, so it can be the fallback value from
                        // calculationlistforguest.
                        if (tokendata != null && dbcon.GetCount() > 0)
                        {
                            tokendata = dbcon.GetToken();
                            restservice Restobj = new restservice();
                            tokendata.shipping_name = this.txtFullName.Text;
                            tokendata.shipping_city = this.txtCity.Text;
                            tokendata.shipping_address = this.txtAddress.Text;
                            tokendata.phone_number = this.txtPhone.Text;
                            tokendata.personal_email = this.txtEmail.Text;
                            tokendata.country_id = orderrecord.country_id;
                            dbcon.updatepersonaldetails(tokendata);
                        }

                        // The payment page receives the same order object the view model holds, so
                        // later changes to it on either side are shared.
                        Navigation.PushAsync(new paymentmethodforguest(orderrecord));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are shown as an alert instead of being rethrown from the event handler.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Saves whatever is in the entries, empty or not, without validation, so a half-filled
        /// form is restored when the page appears again. Then it leaves the page.
        /// </summary>
        public void back(object sender, EventArgs e)
        {
            try
            {
                dbconnection dbcon = new dbconnection();
                settings tokendata = new settings();
                if (tokendata != null && dbcon.GetCount() > 0)
                {
                    tokendata = dbcon.GetToken();
                    restservice Restobj = new restservice();
                    tokendata.shipping_name = this.txtFullName.Text;
                    tokendata.shipping_city = this.txtCity.Text;
                    tokendata.shipping_address = this.txtAddress.Text;
                    tokendata.phone_number = this.txtPhone.Text;
                    tokendata.personal_email = this.txtEmail.Text;
                    Countries country = picker.SelectedItem as Countries;
                    // With no country selected, the stored country_id is left unchanged.
                    if (country != null)
                    {
                        int country_id = country.country_id;
                        tokendata.country_id = country_id;
                    }
                    dbcon.updatepersonaldetails(tokendata);
                }
                // Pops from the main page's navigation stack rather than through this page's own
                // Navigation property.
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
                // Unlike save, there is no else branch here: after pushing the error page, the
                // code below still runs.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    this.Navigation.PushAsync(new networkerror());
                }
                var selected = this.picker.SelectedItem;
                // If OnAppearing took the no-internet branch, BindingContext is unset and
                // viewmodel is null. Reading it throws, and the catch shows that error as an
                // alert.
                checkoutforguestviewmodel viewmodel = this.BindingContext as checkoutforguestviewmodel;
                // Clearing calculationlistforguest means save will neither copy guest_user_id from
                // it nor use its country as a fallback.
                if (viewmodel.calculationlistforguest != null)
                {
                    viewmodel.calculationlistforguest = null;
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
                // Only hides the popup. The message text stays until save sets it again.
                popup.IsVisible = false;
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
                // Shows the loading dialog and waits one second, but leaves the dialog open.
                // HideLoader must be called to remove it.
                ShowLoader();

                await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Method for showing the loder
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                // Uses the shared Acr.UserDialogs instance, so this dialog is app-wide rather than
                // part of the page's own layout.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..");
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Method for hiding the loder
        /// </summary>
        public void HideLoader()
        {
            try
            {
                // Closes the dialog opened by ShowLoader through the same shared instance.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
    }
}
