using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Essentials;
using DrasaVel.Models;
using DrasaVel.ViewModel;
using DrasaVel.Data;
using DrasaVel.CustomRenderer;
using FFImageLoading.Svg.Forms;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class loginpage : ContentPage
    {
        #region Variables
        Account account;
        [Obsolete]
        AccountStore store;
        public loginviewmodel model;
        #endregion

        #region Constructor
        public loginpage()
        {
            try
            {
                InitializeComponent();
                // The in-page pop-up starts hidden. It is reused for every message, with poptext
                // set just before it is shown.
                popup.IsVisible = false;
                // The store holds the accounts that the OAuth handlers save and delete under
                // AppName.
                this.store = AccountStore.Create();
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
           
        }
        #endregion

        #region Overridden Methods
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // When offline, the page pushes networkerror each time it appears, and no view
                // model is bound.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    this.Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ActivitySpinner.IsVisible = false;
                    // A new view model is bound on every appearance, so state from an earlier
                    // visit is not kept.
                    model = new loginviewmodel();
                    this.BindingContext = model;
                }
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }

        }
        #endregion

        #region Custom Methods
        #region Sign in Button Click
        public async void SignIn(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await this.Navigation.PushAsync(new networkerror());
                }
                else
                {


                    ShowLoader();
                    string us = entry_username.Text;
                    string ps = entry_password.Text;
                    bool status = true;

                    Btn_signin.IsEnabled = false;

                    // Null and empty values are rejected, while whitespace-only input passes on to
                    // the server.
                    if (us == "" || us == null || ps == "" || ps == null)
                    {

                        // The loader stays up for 2 seconds before the message appears. The button
                        // is enabled again only after the pop-up is shown.
                        await Task.Delay(2000);

                        poptext.Text = "User Name and Password should not be empty";
                        this.popup.IsVisible = true;

                        HideLoader();
                        Btn_signin.IsEnabled = true;


                        return;
                    }

                    var server = new restservice();
                    // Login is synchronous, so the calling thread waits for the server answer
                    // while the loader is shown.
                    bool temp = server.Login(us, ps, status);
                    // The continuation runs off the UI thread, so hiding the loader and enabling
                    // the button are marshalled back with BeginInvokeOnMainThread. The delay is
                    // awaited, so navigation or the error pop-up follows it.
                    await Task.Delay(250).ContinueWith((arg) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                            Btn_signin.IsEnabled = true;

                        });
                    });

                    if (temp == true)
                    {
                        await this.Navigation.PushAsync(new workspace());
                    }
                    else
                    {
                        poptext.Text = "Invalid Login";
                        this.popup.IsVisible = true;
                    }
                }
            }
            catch (Exception)
            {
                HideLoader();
                Btn_signin.IsEnabled = true;

                poptext.Text = "Invalid Login";
                this.popup.IsVisible = true;
            }
        }
        #endregion


        #region Login Method
        #region Login Google
        [Obsolete]
        void OnGoogleLoginClicked(object sender, EventArgs e)
        {
            try
            {
                string clientId = null;
                string redirectUri = null;

                // Only iOS and Android set clientId and redirectUri. On any other platform they
                // stay null, new Uri(null) throws, and the catch below shows the message.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        clientId = socialmedialogin.GoogleiOSClientId;
                        redirectUri = socialmedialogin.GoogleiOSRedirectUrl;
                        break;

                    case Device.Android:
                        clientId = socialmedialogin.GoogleAndroidClientId;
                        redirectUri = socialmedialogin.GoogleAndroidRedirectUrl;
                        break;
                }
                // This loads any account saved earlier under AppName into the field. The Google
                // branch of OnAuthCompleted deletes it before saving the new one.
                account = store.FindAccountsForService(socialmedialogin.AppName).FirstOrDefault();

                // The Google flow passes no client secret and sets the last argument to true,
                // which asks Xamarin.Auth for the native UI.
                var authenticator = new OAuth2Authenticator(
                    clientId,
                    null,
                    socialmedialogin.GoogleScope,
                    new Uri(socialmedialogin.GoogleAuthorizeUrl),
                    new Uri(redirectUri),
                    new Uri(socialmedialogin.GoogleAccessTokenUrl),
                    null,
                    true);

                authenticator.Completed += OnAuthCompleted;
                authenticator.Error += OnAuthError;

                AuthenticationState.Authenticator = authenticator;
                var presenter = new Xamarin.Auth.Presenters.OAuthLoginPresenter();
                presenter.Login(authenticator);
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        #endregion


        #region Login Facebook
        [Obsolete]
        void OnFacebookLoginClicked(object sender, EventArgs e)
        {
            try
            {
                string clientId = null;
                string redirectUri = null;

                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        clientId = socialmedialogin.FacebookiOSClientId;
                        redirectUri = socialmedialogin.FacebookiOSRedirectUrl;
                        break;

                    case Device.Android:
                        clientId = socialmedialogin.FacebookAndroidClientId;
                        redirectUri = socialmedialogin.FacebookAndroidRedirectUrl;
                        break;
                }
                account = store.FindAccountsForService(socialmedialogin.AppName).FirstOrDefault();

                // The Facebook flow uses the overload without a client secret or token endpoint,
                // and sets the last argument to false, which keeps the embedded UI.
                var authenticator = new OAuth2Authenticator(
                   clientId,
                   socialmedialogin.FacebookScope,
                   new Uri(socialmedialogin.FacebookAuthorizeUrl),
                   new Uri(socialmedialogin.FacebookAccessTokenUrl), 
                   null,
                   false);

                authenticator.Completed += OnAuthCompleted;
                authenticator.Error += OnAuthError;

                AuthenticationState.Authenticator = authenticator;
                var presenter = new Xamarin.Auth.Presenters.OAuthLoginPresenter();
                presenter.Login(authenticator);
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        #endregion
        #endregion


        #region Retrieving Authentication Token
        [Obsolete]
        async void OnAuthCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            try
            {
                var authenticator = sender as OAuth2Authenticator;
                if (authenticator != null)
                {
                    // Detach both handlers as soon as the flow reports back, so that each
                    // authenticator completes this page at most once. The same detach runs in
                    // OnAuthError, so the failure path does not keep this page subscribed either.
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
                }


                if (e.IsAuthenticated)
                {
                    if (authenticator.AuthorizeUrl.Host == "www.facebook.com")
                    {
                        var request_email = new HttpClient();

                        // The access token from the completed flow is appended to the Graph query.
                        // The requested fields include picture.type(large), whose Data.Url becomes
                        // ProfilePicture below.
                        string Url = "https://graph.facebook.com/me?fields=id,name,first_name,last_name,email,picture.type(large)&access_token=" + e.Account.Properties["access_token"];

                        var getEmail = await request_email.GetStringAsync(Url);

                        FacebookEmail email = JsonConvert.DeserializeObject<FacebookEmail>(getEmail);
                        account = e.Account;
                        await store.SaveAsync(account, socialmedialogin.AppName);
                        // Application.Current.Properties is a dictionary, and Add throws on a key
                        // that already exists. Each key is removed first, which is a no-op when
                        // the key is missing, so a second sign-in overwrites the earlier profile
                        // instead of failing.
                        Application.Current.Properties.Remove("Id");
                        Application.Current.Properties.Remove("FirstName");
                        Application.Current.Properties.Remove("LastName");
                        Application.Current.Properties.Remove("DisplayName");
                        Application.Current.Properties.Remove("EmailAddress");
                        Application.Current.Properties.Remove("ProfilePicture");

                        Application.Current.Properties.Add("Id", email.Id);
                        Application.Current.Properties.Add("FirstName", email.First_Name);
                        Application.Current.Properties.Add("LastName", email.Last_Name);
                        Application.Current.Properties.Add("DisplayName", email.Name);
                        Application.Current.Properties.Add("EmailAddress", email.Email);
                        Application.Current.Properties.Add("ProfilePicture", email.Picture.Data.Url);


                    }
                    else
                    {
                        user userinfo = null;
                        var response = await new OAuth2Request("GET", new Uri(socialmedialogin.GoogleUserInfoUrl), null, e.Account).GetResponseAsync();
                        if (response != null)
                        {
                            string userJson = await response.GetResponseTextAsync();

                            userinfo = JsonConvert.DeserializeObject<user>(userJson);
                        }


                        // The account read in the click handler is deleted before the new one is
                        // saved. This leaves a single stored account under AppName for this path.
                        if (account != null)
                        {
                            store.Delete(account, socialmedialogin.AppName);
                        }
                        account = e.Account;

                        await store.SaveAsync(account, socialmedialogin.AppName);

                        // Same remove-then-add order as the Facebook branch, for the same reason:
                        // Add would throw on keys left over from an earlier sign-in.
                        Application.Current.Properties.Remove("Id");
                        Application.Current.Properties.Remove("FirstName");
                        Application.Current.Properties.Remove("LastName");
                        Application.Current.Properties.Remove("DisplayName");
                        Application.Current.Properties.Remove("EmailAddress");
                        Application.Current.Properties.Remove("ProfilePicture");

                        Application.Current.Properties.Add("Id", userinfo.Id);
                        Application.Current.Properties.Add("FirstName", userinfo.GivenName);
                        Application.Current.Properties.Add("LastName", userinfo.FamilyName);
                        Application.Current.Properties.Add("DisplayName", userinfo.Name);
                        Application.Current.Properties.Add("EmailAddress", userinfo.Email);
                        Application.Current.Properties.Add("ProfilePicture", userinfo.Picture);


                        dbconnection db = new dbconnection();
                        if (db != null)
                        {
                            db.AddGoogleCredentials(userinfo.Id, userinfo.Email);
                        }
                        var logindetails = new restservice();
                        // The server answer replaces userinfo. From here on, userid, access_token
                        // and is_data_completed come from that result, not from the Google
                        // profile.
                        userinfo = restservice.GetGoogleToken(userinfo);
                        if (db != null)
                        {
                            db.UpdateGoogleAccessToken(userinfo.access_token, userinfo.userid);
                        }

                        // A value of 0 sends the user to editprofile to finish the profile. Any
                        // other value opens the workspace.
                        if (userinfo.is_data_completed == 0)
                        {
                            await this.Navigation.PushAsync(new editprofile());
                        }
                        else
                        {
                            await this.Navigation.PushAsync(new workspace());
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        [Obsolete]
        void OnAuthError(object sender, AuthenticatorErrorEventArgs e)
        {
            try
            {
                var authenticator = sender as OAuth2Authenticator;
                if (authenticator != null)
                {
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
                }
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        #endregion
        #endregion

        #region Pop up Ok button click
        public async void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {
                // Hiding the pop-up is its only dismissal, and the text stays as it is until the
                // next message overwrites it.
                this.popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }
        #endregion
        #region "Shimmering Effect"
        async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }

        public void ShowLoader()
        {
            // The loader is shown through UserDialogs, so it is separate from ActivitySpinner.
            // HideLoader must be called on every path that shows it.
            UserDialogs.Instance.ShowLoading("Loading..");
        }

        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
        #endregion
    }
}
