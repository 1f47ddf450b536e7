/*
 * Lets the user edit and submit their profile details on an Arabic-language page. Each time the
 * page appears it checks connectivity, builds a fresh profileditviewmodel, and binds it to the
 * page, with a short loading overlay. For users flagged as Google users in the locally stored
 * settings, the email entry is locked. The update handler reads the bound model and the country
 * picker, then checks that the required fields are filled. It sends the result through restservice
 * and navigates based on the outcome; three popups (success, error, warning) are each closed by
 * their own OK handler.
 */
using Acr.UserDialogs;
using DrasaVel.CustomRenderer;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class editprofile : ContentPage
    {
        /// <summary>
        /// Replaced with a new instance on every OnAppearing and set as BindingContext. The update
        /// handler reads BindingContext rather than this field.
        /// </summary>
        public ViewModel.profileditviewmodel model;
        public editprofile()
        {
            try
            {


                InitializeComponent();
                // The success popup starts hidden and is shown only after a successful update.
                popup.IsVisible = false;
            }
            catch (Exception e)
            {

                // A constructor cannot await, so the alert is fired without waiting for it.
                DisplayAlert("Error", e.Message, "Ok");
            }
        }
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // This runs on every appearance. Without internet the networkerror page is pushed,
                // no model is built, and BindingContext keeps whatever it had before.
                if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ShowLoader();
                    model = new ViewModel.profileditviewmodel();
                    var dbConnection = new dbconnection();
                    if (dbConnection != null)
                    {
                        var settings = new settings();
                        settings = dbConnection.GetToken();
                        // Only a stored token whose is_google_user is true disables the email
                        // entry. A missing token leaves it editable.
                        if (settings != null && settings.is_google_user == true)
                        {
                            emailenable.IsEnabled = false;
                        }
                    }
                    // The continuation runs off the UI thread, so HideLoader is marshalled back
                    // with BeginInvokeOnMainThread. BindingContext is assigned only after the 250
                    // ms delay has finished.
                    await Task.Delay(250).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
                    {

                        HideLoader();
                    }));
                    BindingContext = model;
                }


            }
            catch (Exception e)
            {
                HideLoader();
                await DisplayAlert("Error", e.Message, "Ok");
            }


        }
        private async void Btnupdate_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                else
                {
                    // With no country selected this yields 0. The SelectedIndex == -1 check
                    // further down is what actually blocks that case.
                    var nationalityid = (picker.SelectedItem as Countries)?.country_id ?? 0;
                    var model = BindingContext as ViewModel.profileditviewmodel;
                    var regiserdetails = new register();

                    regiserdetails.Email = model.profiledetails.Email;
                    regiserdetails.full_name_en = model.profiledetails.full_name_en;
                    regiserdetails.phone = model.profiledetails.phone;
                    regiserdetails.city = model.profiledetails.city;
                    regiserdetails.address_en = model.profiledetails.address_en;
                    regiserdetails.country_id = nationalityid;
                    // Fields are checked in a fixed order: name, phone, email, city, address, then
                    // country. Only the first empty one sets the warning text and opens the
                    // warning popup, and nothing is sent to the server.
                    if (regiserdetails.full_name_en == null || regiserdetails.full_name_en == "")
                    {
                        poptextwarn.Text = "يرجى ادخال الاسم";
                        popupwarn.IsVisible = true;
                    }
                    else if (regiserdetails.phone == null || regiserdetails.phone == "")
                    {
                        poptextwarn.Text = "يرجى ادخال رقم الاتصال";
                        popupwarn.IsVisible = true;
                    }
                    else if (regiserdetails.Email == null || regiserdetails.Email == "")
                    {
                        poptextwarn.Text = "يرجى ادخال بريد الكتروني صحيح";
                        popupwarn.IsVisible = true;
                    }
                    else if (regiserdetails.city == null || regiserdetails.city == "")
                    {
                        poptextwarn.Text = "يرجى ادخال المدينة";
                        popupwarn.IsVisible = true;
                    }
                    else if (regiserdetails.address_en == null || regiserdetails.address_en == "")
                    {
                        poptextwarn.Text = "يرجى ادخال العنوان";
                        popupwarn.IsVisible = true;
                    }

                    else if (picker.SelectedIndex == -1)
                    {
                        poptextwarn.Text = "يرجى اختيار بلد الاقامة";
                        popupwarn.IsVisible = true;
                    }
                    else
                    {
                        restservice restservice = new restservice();
                        var updatestatus = await restservice.UpdateProfile(regiserdetails);
                        // On success the success popup is shown and the workspace page is pushed
                        // straight away. On failure the error popup is shown and the login page is
                        // pushed.
                        if (updatestatus == true)
                        {
                            popup.IsVisible = true;
                            poptext.Text = "تم تحديث الحساب بنجاح";
                            await Navigation.PushAsync(new workspace());
                        }
                        else if (updatestatus == false)
                        {
                            popupwrong.IsVisible = true;
                            poptextwrong.Text = "Profile Details not updated";
                            await Navigation.PushAsync(new loginpage());
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Shows the loading overlay and waits one second without ever calling HideLoader.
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
                // Opens the Acr.UserDialogs loading overlay, which stays up until HideLoader is
                // called. Every path in OnAppearing pairs ShowLoader with a HideLoader, including
                // the catch block.
                UserDialogs.Instance.ShowLoading("تحميل البيانات");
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
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
        /// <summary>
        /// This handler and the two below each hide one popup (success, error, warning
        /// respectively) and report any exception in an alert.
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
