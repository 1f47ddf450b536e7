/*
 * Arabic registration page. When the page appears it checks for an internet connection and binds a
 * new registerviewmodel whose country list fills the picker. Register validates the form fields,
 * showing the first problem in an in-page popup. It then posts a register object through
 * restservice and navigates to the next page based on the boolean result. Errors in the event
 * handlers are caught and shown as alerts, and a separate pair of helpers shows and hides an
 * Acr.UserDialogs loading overlay.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using DrasaVel.ViewModel;
using System.Threading.Tasks;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;
using Xamarin.Essentials;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class registerpage : ContentPage
    {
        /// <summary>
        /// Replaced with a fresh view model every time the page appears; it stays null if the first
        /// appearance happens while offline.
        /// </summary>
        public registerviewmodel model;

        public registerpage()
        {
            try
            {
                InitializeComponent();
                // The popup overlay starts hidden and is only shown by validation or registration
                // failures. PopUpOkButton hides it again.
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                // A constructor cannot await, so the alert is fired without waiting.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // Rebuilding the view model on each appearance resets the bound fields and the
                    // picker selection.
                    model = new registerviewmodel();
                    BindingContext = model;
                    // Preselects the country whose id is 222. The loop does not break, so every
                    // matching entry is visited and the last match's index wins.
                    foreach (Countries c in model.CountryList)
                    {
                        if (c.country_id == 222)
                        {
                            int index = model.CountryList.IndexOf(c);
                            picker.SelectedIndex = index;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Runs on every click of the register button, and the network check is repeated here
        /// because connectivity may have changed since the page appeared.
        /// </summary>
        public async void Register(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    int matchemail = 0;
                    string pattern = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$";

                    var regex = new Regex(pattern);

                    string email = txtEmail.Text;
                    // A null email leaves matchemail at 0; the combined check below still rejects
                    // it as missing.
                    if (email != null)
                    {
                        if (regex.IsMatch(email))
                        {
                            matchemail = 0;
                        }
                        else
                        {
                            matchemail = 1;
                        }
                    }
                    // One combined check rejects any null or empty field, an unselected country or
                    // a malformed email before anything is sent.
                    if (txtEmail.Text == null || txtFullName.Text == null || txtPassword.Text == null || txtConfirmPassword.Text == null || txtPhone.Text == null || txtUserName.Text == null || txtCity.Text == null || txtAddress.Text == null || picker.SelectedIndex == -1 || matchemail == 1 || txtEmail.Text == "" || txtFullName.Text == "" || txtPassword.Text == "" || txtConfirmPassword.Text == "" || txtPhone.Text == "" || txtUserName.Text == "" || txtCity.Text == "" || txtAddress.Text == "")
                    {
                        // The else-if chain reports only the first failing field, in this order:
                        // name, username, password, confirmation, phone, email, email format,
                        // city, address and country.
                        if (txtFullName.Text == null || txtFullName.Text == "")
                        {
                            poptext.Text = "يرجى ادخال الاسم";
                            popup.IsVisible = true;
                        }
                        else if (txtUserName.Text == null || txtUserName.Text == "")
                        {
                            poptext.Text = "يرجى ادخال اسم المستخدم";
                            popup.IsVisible = true;
                        }
                        else if (txtPassword.Text == null || txtPassword.Text == "")
                        {
                            poptext.Text = "يرجى ادخال كلمة المرور";
                            popup.IsVisible = true;
                        }
                        else if (txtConfirmPassword.Text == null || txtConfirmPassword.Text == "")
                        {
                            poptext.Text = "يرجى تأكيد كلمة المرور";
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
                        else if (matchemail == 1)
                        {
                            poptext.Text = "يرجى ادخال بريد الكتروني صحيح";
                            popup.IsVisible = true;
                        }
                        else if (txtCity.Text == null || txtCity.Text == "")
                        {
                            poptext.Text = "يرجى ادخال المدينة";
                            popup.IsVisible = true;
                        }
                        else if (txtAddress.Text == null||txtAddress.Text=="")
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
                        // The two passwords are compared only after both are known to be
                        // non-empty.
                        if (txtPassword.Text == txtConfirmPassword.Text)
                        {
                            // SelectedIndex is not -1 at this point, so SelectedItem is an item
                            // from the bound country list.
                            int CountryId = (picker.SelectedItem as Countries).country_id;
                            // Both the password and its confirmation are passed on to the register
                            // object.
                            register reg = new register(txtEmail.Text, txtUserName.Text, txtPassword.Text, txtConfirmPassword.Text, txtFullName.Text, txtPhone.Text, txtCity.Text, txtAddress.Text, CountryId);
                            restservice api = new restservice();
                            // Registration reports success as a boolean, and exceptions from the
                            // call fall through to the catch below.
                            Boolean response = await api.Registration(reg);
                            if (response == true)
                            {
                                // Passes the entered username on to the account setup page.
                                await Navigation.PushAsync(new accountsetup(txtUserName.Text));
                            }
                            else
                            {
                                await Navigation.PushAsync(new loginpage());
                                poptext.Text = "Error Occured";
                                popup.IsVisible = true;
                            }
                        }
                        else
                        {
                            // A password mismatch reuses the same prompt as an empty confirmation
                            // field.
                            poptext.Text = "يرجى تأكيد كلمة المرور";
                            popup.IsVisible = true;
                        }
                    }

                }
            }
            catch (Exception ex) {
                // The handler is async void, so this catch is the only place its exceptions are
                // handled.
                await DisplayAlert("Error", ex.Message, "Ok");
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
        /// Shows the loading overlay and waits one second. The overlay remains until HideLoader is
        /// called.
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

        /// <summary>
        /// Shows the Acr.UserDialogs loading overlay with an Arabic message, and any exception is
        /// rethrown to the caller.
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("تحميل البيانات");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes the overlay opened by ShowLoader.
        /// </summary>
        public void HideLoader()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
