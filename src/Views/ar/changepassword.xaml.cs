/*
 * Lets a signed-in user set a new password. The two entry fields are compared, and when they match
 * the request goes to restservice.ChangePassword. If that call returns false, the page reads the
 * latest stored settings and renews the access token, through the Google token call for a Google
 * user and otherwise by requesting a token with the stored user name and password. It then retries
 * the change once. Success opens the password-changed message page, and missing stored credentials
 * open the login page.
 */
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.ecommerce;
using DrasaVel.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class changepassword : ContentPage
    {
        /// <summary>
        /// Created in OnAppearing and set as the BindingContext only after the loading dialog has
        /// been scheduled to close.
        /// </summary>
        public changepasswordviewmodel model;
        public changepassword()
        {
            try
            {
                InitializeComponent();
                // The inline popup starts hidden. Only a password mismatch in UpdatePassword shows
                // it, and PopUpOkButton hides it.
                popup.IsVisible = false;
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
                ShowLoader();
                model = new changepasswordviewmodel();
                // The continuation runs off the UI thread, so HideLoader is sent to the main
                // thread. The await ends once that work is queued, about 250 ms after the loader
                // appeared.
                await Task.Delay(250).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                    });
                });
                BindingContext = model;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        async void UpdatePassword(System.Object sender, System.EventArgs e)
        {

            try
            {
                // When offline, the networkerror page is pushed and nothing is read or sent.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                register model = new register();
                model.NewPassword = txtNewPassword.Text;
                model.ConfirmNewPassword = txtConfirmNewPassword.Text;
                // This is exact string equality, so two empty or two null fields also count as a
                // match and reach the service.
                if (model.NewPassword == model.ConfirmNewPassword)
                {
                    restservice service = new restservice();
                    // A false result starts the token renewal below. An exception goes to the
                    // catch and is shown as an alert.
                    if (await service.ChangePassword(model))
                    {
                        await Navigation.PushAsync(new en.passwordchangemessage());
                    }
                    else
                    {
                        dbconnection db_connection = new dbconnection();
                        settings stored = new settings();
                        if (db_connection != null)
                        {
                            stored = db_connection.GetLatest();
                            // The remember flag is read here so that a newly fetched token can be
                            // saved with the same flag.
                            bool remember = stored != null && stored.remember;
                            string UserName = stored?.userName;
                            string Password = stored?.password;

                            if (stored != null)
                            {
                                bool isgoogle = stored.is_google_user;
                                if (isgoogle)
                                {
                                    user googleuser = new user();
                                    googleuser.Id = stored.googleuserid;
                                    // Without a stored Google user id no Google token can be
                                    // requested, so the user is sent to log in.
                                    if (googleuser.Id != null && googleuser.Id != "")
                                    {
                                        dbconnection db = new dbconnection();
                                        googleuser = restservice.GetGoogleToken(googleuser);
                                        if (db != null)
                                        {
                                            // The renewed Google token is saved before the single
                                            // retry. If the retry also returns false, the page
                                            // stays as it is and shows no message.
                                            db.UpdateGoogleAccessToken(googleuser.access_token, googleuser.userid);
                                            if (await service.ChangePassword(model))
                                            {
                                                await Navigation.PushAsync(new en.passwordchangemessage());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        await Navigation.PushAsync(new loginpage());
                                    }

                                }
                                else
                                {
                                    // A token request needs both a stored user name and a stored
                                    // password. If either is null or empty, the login page opens
                                    // instead.
                                    if(stored.userName==null || stored.userName == "" || stored.password == null || stored.password == "")
                                    {
                                        await Navigation.PushAsync(new loginpage());
                                        return;
                                    }
                                    settings token = new settings();
                                    token = restservice.GetToken(UserName, Password);
                                    // A null token means renewal failed, and no retry or message
                                    // follows.
                                    if (token != null)
                                    {
                                        // The new token is saved with the earlier remember flag
                                        // before the password change is retried once.
                                        token.remember = remember;
                                        db_connection.AddorupdateToken(token);
                                        if (await service.ChangePassword(model))
                                        {
                                            await Navigation.PushAsync(new en.passwordchangemessage());
                                        }
                                    };
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached only on a mismatch. No service call is made.
                    poptext.Text = "Please check the passwords";
                    popup.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        public async void PopUpOkButton(System.Object sender, System.EventArgs e)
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

                // Shows a modal loading dialog with a fixed caption through the Acr.UserDialogs
                // singleton. HideLoader closes it.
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

                // Closes the dialog opened by ShowLoader. OnAppearing calls this on the main
                // thread.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


    }
}
