/*
 * Code-behind for a registration page that gathers account details, checks them locally and
 * submits them through restservice.Registration. Each time the page appears it needs Internet
 * access, builds a fresh registerviewmodel as the binding context and preselects a country. The
 * Register handler checks that every field is filled and the email has a valid shape, reporting
 * problems one at a time through a shared popup label. It then sends a register record and
 * navigates based on the boolean result, while PopUpOkButton hides the popup.
 */
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class registerpage : ContentPage
    {
        /// <summary>
        /// Replaced with a new instance on every OnAppearing, so any state it holds does not carry
        /// over between appearances.
        /// </summary>
        public registerviewmodel model;
        public registerpage()
        {
            try
            {
                InitializeComponent();
                // The popup overlay begins hidden and is shown only when Register sets a message
                // in poptext.
                popup.IsVisible = false;
            }
            catch (Exception e)
            {
                DisplayAlert("Error", e.Message, "Ok");
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Without Internet access the page pushes networkerror and returns before any view
                // model is built, so model stays as it was.
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                model = new registerviewmodel();
                BindingContext = model;
                // The loop does not break, so if several entries have country_id 222 the last one
                // wins, and if none do the picker keeps its default selection.
                foreach (Countries c in model.CountryList)
                {
                    if (c.country_id == 222)
                    {
                        // The index comes from CountryList, so it matches the picker only when the
                        // picker lists the same items in the same order.
                        int i = model.CountryList.IndexOf(c);
                        picker.SelectedIndex = i;
                    }
                }
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", e.Message, "Ok");
            }
        }

        public async void Register(Object sender, EventArgs e)
        {
            try
            {
                // Connectivity is checked again at submit time, since it may have dropped after
                // the page appeared.
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                int emailvalidation = 0;
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                string emailText = txtEmail.Text;
                // A null email skips the regex and leaves emailvalidation at 0; the null case is
                // caught by the combined check below instead.
                if (emailText !=null) {
                    if (regex.IsMatch(emailText))
                    {
                        emailvalidation = 0;
                    }
                    else {
                        emailvalidation = 1;
                    }
                }
                // Only one message is shown per tap. The checks below run in a fixed order (name,
                // username, password, confirmation, phone, email, email format, city, address,
                // country), so the first failing field decides the message.
                if (txtEmail.Text == null || txtFullName.Text == null || txtPassword.Text == null || txtConfirmPassword.Text == null || txtPhone.Text == null || txtUserName.Text == null || txtCity.Text == null || txtAddress.Text == null || picker.SelectedIndex == -1 || emailvalidation == 1 || txtEmail.Text == "" || txtFullName.Text == "" || txtPassword.Text == "" || txtConfirmPassword.Text == "" || txtPhone.Text == "" || txtUserName.Text == "" || txtCity.Text == "" || txtAddress.Text == "")
                {
                    if (txtFullName.Text == null || txtFullName.Text == "")
                    {
                        poptext.Text = "Please enter  name";
                        popup.IsVisible = true;
                        return;
                    }
                    if (txtUserName.Text == null || txtUserName.Text == "")
                    {
                        poptext.Text = "Please enter  username";
                        popup.IsVisible = true;
                        return;
                    }
                    if (txtPassword.Text == null || txtPassword.Text == "")
                    {
                        poptext.Text = "Please enter  password";
                        popup.IsVisible = true;
                        return;
                    }
                    if (txtConfirmPassword.Text == null || txtConfirmPassword.Text == "")
                    {
                        poptext.Text = "Please enter  confirmation password";
                        popup.IsVisible = true;
                        return;
                    }
                    if (txtPhone.Text == null || txtPhone.Text == "")
                    {
                        poptext.Text = "Please enter  contact number";
                        popup.IsVisible = true;
                        return;
                    }
                    if (txtEmail.Text == null || txtEmail.Text == "")
                    {
                        poptext.Text = "Please enter valid email";
                        popup.IsVisible = true;
                        return;
                    }
                    if (emailvalidation == 1)
                    {
                        poptext.Text = "Please enter valid email";
                        popup.IsVisible = true;
                        return;
                    }
                    if (txtCity.Text == null || txtCity.Text == "")
                    {
                        poptext.Text = "Please enter city";
                        popup.IsVisible = true;
                        return;
                    }
                    if (txtAddress.Text == null || txtAddress.Text == "")
                    {
                        poptext.Text = "Please enter address";
                        popup.IsVisible = true;
                        return;
                    }
                    if (picker.SelectedIndex == -1)
                    {
                        poptext.Text = "Please select country";
                        popup.IsVisible = true;
                        return;
                    }
                }
                else
                {
                    // Passwords are compared only after every field has passed, and a mismatch
                    // shows its own message instead of submitting.
                    if (txtPassword.Text == txtConfirmPassword.Text)
                    {
                        // SelectedItem is never null here because the combined check above already
                        // ruled out SelectedIndex -1.
                        int country = (picker.SelectedItem as Countries).country_id;
                        // Both the password and its confirmation are passed to the register
                        // record, along with the numeric country id taken from the picker.
                        register registerRecord = new register(txtEmail.Text,
                       txtUserName.Text, txtPassword.Text, txtConfirmPassword.Text, txtFullName.Text,
                       txtPhone.Text, txtCity.Text, txtAddress.Text, country);

                        restservice service = new restservice();
                        bool registered = await service.Registration(registerRecord);
                        if (registered)
                        {
                            // On success the entered username is handed to accountsetup.
                            await Navigation.PushAsync(new accountsetup(txtUserName.Text));
                        }
                        else
                        {
                            // On failure the login page is pushed first, and the error text is set
                            // on this page's popup afterwards.
                            await Navigation.PushAsync(new loginpage());
                            poptext.Text = "Error Occurred";
                            popup.IsVisible = true;
                        }
                    }
                    else {
                        poptext.Text = "Your password and confirmation password do not match";
                        popup.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public async void PopUpOkButton(Object sender, EventArgs e)
        {
            try
            {
                // Only hides the overlay; poptext keeps its last message until Register sets a new
                // one.
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        private async void LoadData()
        {
            ShowLoader();
            // The delay only waits; this method never calls HideLoader, so the loading dialog
            // stays up until something else hides it.
            await Task.Delay(1000);
        }

        public void ShowLoader()
        {
            // Uses the shared Acr.UserDialogs instance, so HideLoader closes this same loading
            // dialog.
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Loading..");
        }

        public void HideLoader()
        {
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }
    }
}
