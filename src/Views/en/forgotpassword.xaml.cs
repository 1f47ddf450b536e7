/*
 * Drives a password-recovery page. On appearing, it checks for internet access, shows a loading
 * dialog while the view model is created, and then binds that model. The submit handler checks the
 * typed email against a pattern. It then either shows the error popup or asks the REST service to
 * send a reset link and shows the success popup. Each of the two in-page popups has its own OK
 * handler that hides it again.
 */
using System;
using System.Resources;
using DrasaVel.Models;
using DrasaVel.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Acr.UserDialogs;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class forgotpassword : ContentPage
    {
        public forgotpasswordviewmodel model;
        public forgotpassword()
        {
            try
            {
                InitializeComponent();
                // Both popups start hidden, so only the outcome of UpdateEmail reveals one of
                // them.
                popup.IsVisible = false;
                popupright.IsVisible = false;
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
                // Without internet, the networkerror page is pushed and the method returns before
                // the model is created, so BindingContext stays unset.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                model = new forgotpasswordviewmodel();
                // The continuation runs off the UI thread, so hiding the loader is posted back
                // with BeginInvokeOnMainThread after the 250 ms delay.
                await Task.Delay(250).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
                {
                    HideLoader();
                    return;
                }));
                BindingContext = model;
            }
            catch(Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
            
        }
        /// <summary>
        /// Hides the error popup that UpdateEmail shows for an invalid email.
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
        /// <summary>
        /// Hides the success popup that UpdateEmail shows once the reset link is sent.
        /// </summary>
        public async void PopUprightOkButton(object sender, EventArgs e)
        {
            try
            {
                popupright.IsVisible = false;
               
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        void UpdateEmail(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // This handler is synchronous, so the push is started but not awaited.
                    Navigation.PushAsync(new networkerror());
                }
                else
                {
                    string newemail = txtNewemail.Text;
                    Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                    // Text is null when nothing was typed; an empty string skips this branch and
                    // fails the pattern instead.
                    if (newemail == null)
                    {
                        poptext.Text = "Please enter valid email";
                        popup.IsVisible = true;
                    }
                    else if (!regex.IsMatch(newemail))
                    {
                        poptext.Text = "Please enter valid email";
                        popup.IsVisible = true;
                    }
                    else
                    {
                        restservice service = new restservice();
                        // When PasswordRecovery returns false, neither popup is shown.
                        if (service.PasswordRecovery(newemail))
                        {
                            poprighttext.Text = "Reset Password link has been successfully sent.Please check your given email";
                            popupright.IsVisible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
               DisplayAlert("Error",ex.Message,"Ok");
            }
        }
       
        private async void LoadData()
        {
            try
            {
                ShowLoader(); //show loader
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
                UserDialogs.Instance.ShowLoading("Loading..");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Closes the dialog opened by ShowLoader; OnAppearing calls it once its delay ends.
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
