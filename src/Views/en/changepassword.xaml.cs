/*
 * Lets the user change their password on a Xamarin.Forms page. Each time the page appears, it
 * checks for internet, shows a loading dialog, creates a fresh view model and binds it once a
 * short delay has hidden the loader. Tapping update compares the two password entries and sends
 * matching values to the REST service. If that call returns false, the page renews the token from
 * the latest stored settings (Google or username/password) and retries once, or sends the user to
 * the login page. Mismatched entries open an in-page popup, which PopUpOkButton closes.
 */
using DrasaVel.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using DrasaVel.Models;
using Acr.UserDialogs;
using DrasaVel.Models.ecommerce;
using DrasaVel.Data;
using DrasaVel.Views.en;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class changepassword : ContentPage
    {
        /// <summary>
        /// Replaced with a new instance on every appearance and used as the page's BindingContext.
        /// </summary>
        public changepasswordviewmodel model;
        public changepassword()
        {
            try
            {
                InitializeComponent();
                // The popup starts hidden; only a password mismatch in UpdatePassword shows it.
                popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                // Constructors cannot await, so this alert is fired without waiting for it.
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Offline, the page pushes the network error page and returns before creating or
                // binding a view model.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                model = new changepasswordviewmodel();
                // The continuation after the 250 ms delay runs off the UI thread, so HideLoader is
                // marshalled back with BeginInvokeOnMainThread. Binding only happens after the
                // delay task completes.
                await Task.Delay(250).ContinueWith(arg =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });
                this.BindingContext = model;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        private async void UpdatePassword(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                register obj = new register();
                obj.NewPassword = txtNewPassword.Text;
                obj.ConfirmNewPassword = txtConfirmNewPassword.Text;
                // An exact, case-sensitive string comparison, so entries that differ only in case
                // or whitespace count as a mismatch.
                if (obj.NewPassword == obj.ConfirmNewPassword)
                {
                    restservice rs = new restservice();
                    // A false result is handled as if the stored token has expired. The else
                    // branch renews the token and retries the same request once.
                    if (await rs.ChangePassword(obj))
                    {
                        await Navigation.PushAsync(new passwordchangemessage());
                    }
                    else
                    {
                        dbconnection dbconn = new dbconnection();
                        settings sett = new settings();
                        if (dbconn != null)
                        {
                            sett = dbconn.GetLatest();
                            // Read before sett is replaced by GetToken below, so the remember flag
                            // can be copied onto the new token.
                            bool remember = sett?.remember ?? false;
                            var userName = sett?.userName;
                            var password = sett?.password;
                            if (sett != null)
                            {
                                // Google accounts renew through the stored Google user id. The new
                                // access token is saved locally before the retry.
                                if (sett.is_google_user == true)
                                {
                                    user us = new user();
                                    us.Id = sett.googleuserid;
                                    if (!string.IsNullOrEmpty(us.Id))
                                    {
                                        dbconnection db = new dbconnection();
                                        us = restservice.GetGoogleToken(us);
                                        if (db != null)
                                        {
                                            db.UpdateGoogleAccessToken(us.access_token, us.userid);
                                            if (await rs.ChangePassword(obj))
                                            {
                                                await Navigation.PushAsync(new passwordchangemessage());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no stored Google id there is nothing to renew from,
                                        // so the user must sign in again.
                                        await Navigation.PushAsync(new loginpage());
                                    }
                                }
                                else
                                {
                                    // Null and empty username or password both count as missing
                                    // credentials.
                                    if (sett.userName == null || sett.userName == "" || sett.password == null || sett.password == "")
                                    {
                                        await Navigation.PushAsync(new loginpage());
                                    }
                                    else
                                    {
                                        // Uses the username and password captured before sett was
                                        // overwritten. A null result ends the handler with no
                                        // navigation and no message.
                                        sett = restservice.GetToken(userName, password);
                                        if (sett != null)
                                        {
                                            sett.remember = remember;
                                            // Saves the renewed token with the user's earlier
                                            // remember choice restored.
                                            dbconn.AddorupdateToken(sett);
                                            // If this retry also returns false, the handler ends
                                            // and the user stays on the page.
                                            if (await rs.ChangePassword(obj))
                                            {
                                                await Navigation.PushAsync(new passwordchangemessage());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                else
                {
                    poptext.Text = "Please check the passwords";
                    this.popup.IsVisible = true;
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        public async void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {
                // Closes the popup opened by a password mismatch.
                this.popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Shows the loading dialog, then waits one second before returning.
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
                // Uses the shared Acr.UserDialogs instance; HideLoader removes the same dialog.
                UserDialogs.Instance.ShowLoading("Loading..", null);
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
    }
}
