/*
 * Lets the user edit their profile (name, phone, email, city, address and country) and submit it
 * to the server. OnAppearing checks connectivity, binds a fresh profileditviewmodel and disables
 * the emailenable control when the stored token has is_google_user set. Btnupdate_Clicked copies
 * the bound values into a register object and validates them in order. It calls
 * restservice.UpdateProfile only when every check passes, then navigates according to the result.
 * Three overlay popups (success, failure, warning) are each closed by their own OK handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DrasaVel.Models.ecommerce;
using DrasaVel.Models;
using DrasaVel.CustomRenderer;
using DrasaVel.ViewModel;
using Syncfusion.XForms.Border;
using Xamarin.Essentials;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class editprofile : ContentPage
    {
        /// <summary>
        /// Replaced on every OnAppearing; Btnupdate_Clicked reads the view model back from
        /// BindingContext rather than from this field.
        /// </summary>
        public profileditviewmodel model;

        public editprofile()
        {
            try
            {
                InitializeComponent();
              
                // Only the success popup is hidden here; popupwrong and popupwarn keep whatever
                // visibility the XAML gives them.
                popup.IsVisible = false;
            }

            catch (Exception ex)
            {
                // Not awaited because a constructor cannot await.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
               
                // Any access level other than full internet, such as constrained or local-only,
                // opens networkerror and skips binding.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();

                // A new view model on each appearance means edits left in the previous one are
                // dropped when the page shows again.
                model = new profileditviewmodel();

                Data.dbconnection db = new Data.dbconnection();
                if (db != null)
                {
                    DrasaVel.Models.ecommerce.settings token = db.GetToken();
                    if (token != null)
                    {
                        // Comparing with true means a null flag leaves email editable.
                        if (token.is_google_user == true)
                        {
                            emailenable.IsEnabled = false;
                        }
                    }
                }

                // The loader is hidden after a fixed 250 ms. It is marshalled to the main thread
                // because the continuation may run on a pool thread. BindingContext is assigned
                // only after this delay.
                await Task.Delay(250).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
                {
                    HideLoader();
                }));

                BindingContext = model;

            }

            catch (Exception ex)
            {
                // Dismisses the loader if the failure happened after ShowLoader.
                HideLoader();
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }


        async void Btnupdate_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                // No selection, or an item that is not Countries, yields 0; the SelectedIndex
                // check below rejects the no-selection case.
                int countryid = (picker.SelectedItem as Countries)?.country_id ?? 0;

                // Shadows the field. If BindingContext is not a profileditviewmodel, this is null
                // and the next line throws into the catch alert.
                profileditviewmodel model = BindingContext as profileditviewmodel;
                DrasaVel.Models.ecommerce.register profile = new DrasaVel.Models.ecommerce.register();

                profile.full_name_en = model.profiledetails.full_name_en;
                profile.phone = model.profiledetails.phone;
                profile.Email = model.profiledetails.Email;
                profile.city = model.profiledetails.city;
                profile.address_en = model.profiledetails.address_en;
                profile.country_id = countryid;


                // Checks run in order: name, phone, email, city, address, country. Only the first
                // failure is shown, so empty phone and empty city report just the contact number.
                // Whitespace-only text passes.
                if (profile.full_name_en == null || profile.full_name_en == "")

                {

                    poptextwarn.Text = "Please enter name";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (profile.phone == null || profile.phone == "")

                {

                    poptextwarn.Text = "Please enter contact number";
                    popupwarn.IsVisible = true;
                    return;
                }
                // Only emptiness is tested; no email format check happens.
                if (profile.Email == null || profile.Email == "")

                {

                    poptextwarn.Text = "Please enter  valid email";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (profile.city == null || profile.city == "")

                {

                    poptextwarn.Text = "Please enter city";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (profile.address_en == null || profile.address_en == "")

                {

                    poptextwarn.Text = "Please enter address";
                    popupwarn.IsVisible = true;
                    return;
                }
                if (this.picker.SelectedIndex == -1)
                {

                    poptextwarn.Text = "Please choose country";
                    popupwarn.IsVisible = true;
                    return;
                }


                restservice restservice = new restservice();

                bool result = await restservice.UpdateProfile(profile);
                if (result)
                {
                    // The popup is shown on this page while workspace is pushed over it.
                    popup.IsVisible = true;
                    poptext.Text = "Profile Details Updated Successfully";
                    await Navigation.PushAsync(new workspace());
                }
                else if (!result)
                {
                    // A false result shows the failure popup and then pushes loginpage.
                    popupwrong.IsVisible = true;
                    poptextwrong.Text = "Profile Details not updated";
                    await Navigation.PushAsync(new loginpage());
                }


            }
            catch (Exception ex)
            {

                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        /// <summary>
        /// Shows the loader and waits one second but never hides it itself.
        /// </summary>
        async void LoadData()
        {
            ShowLoader();

            await Task.Delay(1000);


        }
        public void ShowLoader()
        {

            // UserDialogs shows an app-wide overlay, so HideLoader from any page dismisses it.
            UserDialogs.Instance.ShowLoading("Loading..");

        }
        public void HideLoader()
        {

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Each OK handler hides only its own popup.
        /// </summary>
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
        public async void PopUpOkwrongButton(object sender, EventArgs e)

        {
            try
            {

                popupwrong.IsVisible = false;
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

                popupwarn.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");

            }
        }
    }
}
