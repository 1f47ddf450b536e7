using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DrasaVel.CustomRenderer;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.ViewModel;
using Newtonsoft.Json;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class chooselogin : ContentPage
    {

        #region Public Variable Declaration
        Account account;
        [Obsolete]
        AccountStore store;
        public loginviewmodel model;
        #endregion

        #region constructors and methods

        public chooselogin()
        {
            try
            {
                InitializeComponent();
                // The popup is the in-page message box for validation and login errors; it starts
                // hidden and is reopened by setting its text and visibility.
                popup.IsVisible = false;
                store = AccountStore.Create();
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
                // Without internet the page leaves at once and does not create the view model, so
                // BindingContext is only set when online.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                //Hide ActivityIndicator
                ActivitySpinner.IsVisible = false;
                model = new loginviewmodel();
                BindingContext = model;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void guestlogin(object sender, EventArgs e)
        {
            try
            {

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                }

                itemviewmodel model = new itemviewmodel();
                restservice restservice = new restservice();
                model.CountryList = restservice.Listshippingcountries();
                Navigation.PushAsync(new guestpersonalinfo());
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Method to authenticate the user login credentials using entered username and password from the login page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void SignIn(object sender, EventArgs e)
        {
            try
            {

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                }
                ShowLoader();

                string username = entry_username.Text;
                string password = entry_password.Text;
                bool loginbypassword = true;
                Btn_signin.IsEnabled = false;
                // Null and empty are treated alike; when both fields are missing, the password
                // message is written last and is the one shown.
                if (username == "" || username == null || password == "" || password == null)
                {
                    // The short delay keeps the loader visible for a moment so the validation
                    // message does not appear to flash past.
                    await Task.Delay(2000);
                    if (username == "" || username == null)
                    {
                        poptext.Text = "يرجى ادخال اسم المستخدم";
                        popup.IsVisible = true;

                    }
                    if (password == "" || password == null)
                    {
                        poptext.Text = "يرجى ادخال كلمة المرور";
                        popup.IsVisible = true;
                    }
                    HideLoader();
                    Btn_signin.IsEnabled = true;
                    return;
                }

                restservice data = new restservice();
                var result = data.Login(username, password, loginbypassword);

                // The continuation runs off the UI thread, so the loader and button state are
                // restored through BeginInvokeOnMainThread.
                await Task.Delay(250).ContinueWith((arg) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                        Btn_signin.IsEnabled = true;
                    });
                });
                // Any exception from the login call lands in the catch below and shows the same
                // message as a rejected login.
                if (result == true)
                {
                    await Navigation.PushAsync(new registereduserspersonalinfo());
                }
                else
                {
                    poptext.Text = "Invalid Login";
                    popup.IsVisible = true;
                }

            }
            catch (Exception)
            {
                // The button is re-enabled on failure too, otherwise a thrown login would leave
                // sign-in disabled for the rest of the page's life.
                HideLoader();
                Btn_signin.IsEnabled = true;
                poptext.Text = "Invalid Login";
                popup.IsVisible = true;
            }
        }

        [Obsolete]
        private void OnGoogleLoginClicked(object sender, EventArgs e)
        {
            try
            {
                string clientID = null;
                string redirectUri = null;

                // Client IDs and redirect URIs differ per platform; on any other platform both
                // stay null and new Uri(null) throws, which the catch reports.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        clientID = socialmedialogin.GoogleiOSClientId;
                        redirectUri = socialmedialogin.GoogleiOSRedirectUrl;
                        break;
                    case Device.Android:
                        clientID = socialmedialogin.GoogleAndroidClientId;
                        redirectUri = socialmedialogin.GoogleAndroidRedirectUrl;
                        break;

                }
                account = store.FindAccountsForService(socialmedialogin.AppName).FirstOrDefault();
                // The Google authenticator is the constructor overload with a token URL and the
                // client secret passed as null; the final true makes it use native UI, which needs
                // the platform redirect URIs chosen above.
                var authenticator = new OAuth2Authenticator(
                    clientID,
                    null,
                    socialmedialogin.GoogleScope,
                    new Uri(socialmedialogin.GoogleAuthorizeUrl),
                    new Uri(redirectUri),
                    new Uri(socialmedialogin.GoogleAccessTokenUrl),
                    null,
                    true);

                authenticator.Completed += OnAuthCompleted;
                authenticator.Error += OnAuthError;

                // The platform projects read this static to resume the flow when the redirect URI
                // comes back into the app.
                AuthenticationState.Authenticator = authenticator;

                var presenter = new OAuthLoginPresenter();
                presenter.Login(authenticator);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        [Obsolete]
        private void OnFacebookLoginClicked(object sender, EventArgs e)
        {
            try
            {
                string clientID1 = null;
                string redirectUri1 = null;

                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        clientID1 = socialmedialogin.FacebookiOSClientId;
                        redirectUri1 = socialmedialogin.FacebookiOSRedirectUrl;
                        break;

                    case Device.Android:
                        clientID1 = socialmedialogin.FacebookAndroidClientId;
                        redirectUri1 = socialmedialogin.FacebookAndroidRedirectUrl;
                        break;
                }

                account = store.FindAccountsForService(socialmedialogin.AppName).FirstOrDefault();
                // The Facebook authenticator uses the implicit-flow overload with no redirect URI
                // argument, and false keeps the embedded browser UI.
                var authenticator = new OAuth2Authenticator(
                    clientID1,
                    socialmedialogin.FacebookScope,
                    new Uri(socialmedialogin.FacebookAuthorizeUrl),
                    new Uri(socialmedialogin.FacebookAccessTokenUrl),
                    null,
                    false);

                authenticator.Completed += OnAuthCompleted;
                authenticator.Error += OnAuthError;

                AuthenticationState.Authenticator = authenticator;

                var presenter = new OAuthLoginPresenter();
                presenter.Login(authenticator);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        [Obsolete]
        async void OnAuthCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            try
            {
                // Both providers route here, so the sender's AuthorizeUrl host is what tells the
                // Facebook flow apart from the Google flow further down.
                var authenticator = sender as OAuth2Authenticator;
                if (authenticator != null)
                {
                    // Handlers are detached as soon as the flow finishes so a later login attempt
                    // with a new authenticator does not fire this handler again for the old one.
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
                }
                user user = null;
                if (e.IsAuthenticated)
                {
                    // The Facebook authenticator is built with the Facebook authorize URL, so its
                    // host identifies that flow; every other authenticated result is treated as
                    // Google.
                    if (authenticator.AuthorizeUrl.Host == "www.facebook.com")
                    {
                        var httpClient = new HttpClient();
                        // The Graph API call sends the access token returned by the OAuth flow as
                        // a query parameter and asks for the profile fields that the FacebookEmail
                        // model maps.
                        var jsonString = await httpClient.GetStringAsync("https://graph.facebook.com/me?fields=id,name,first_name,last_name,email,picture.type(large)&access_token=" + e.Account.Properties["access_token"]);
                        var jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookEmail>(jsonString);

                        await store.SaveAsync(account = e.Account, socialmedialogin.AppName);

                        // Application.Current.Properties.Add throws if the key already exists, so
                        // each key is removed first; Remove on a missing key returns false without
                        // throwing.
                        Application.Current.Properties.Remove("Id");
                        Application.Current.Properties.Remove("FirstName");
                        Application.Current.Properties.Remove("LastName");
                        Application.Current.Properties.Remove("DisplayName");
                        Application.Current.Properties.Remove("EmailAddress");
                        Application.Current.Properties.Remove("ProfilePicture");

                        // These keys are shared with the other pages, which read the signed-in
                        // profile from them; keep the names identical in both providers' branches.
                        Application.Current.Properties.Add("Id", jsonResult.Id);
                        Application.Current.Properties.Add("FirstName", jsonResult.First_Name);
                        Application.Current.Properties.Add("LastName", jsonResult.Last_Name);
                        Application.Current.Properties.Add("DisplayName", jsonResult.Name);
                        Application.Current.Properties.Add("EmailAddress", jsonResult.Email);
                        Application.Current.Properties.Add("ProfilePicture", jsonResult.Picture.Data.Url);
                        return;
                    }
                    else
                    {

                        // OAuth2Request signs the request with the token held in e.Account, so no
                        // token needs to be added to the URL here.
                        var request = new OAuth2Request("GET", new Uri(socialmedialogin.GoogleUserInfoUrl), null, e.Account);
                        var response = await request.GetResponseAsync();
                        if (response != null)
                        {
                            string userJson = await response.GetResponseTextAsync();
                            user = JsonConvert.DeserializeObject<user>(userJson);
                        }

                        // Only one account per service name is kept: the account found when the
                        // button was pressed is deleted before the new one is saved.
                        if (account != null)
                        {
                            store.Delete(account, socialmedialogin.AppName);
                        }

                        // The assignment inside the call also updates the field, so the next login
                        // finds this account as the one to replace.
                        await store.SaveAsync(account = e.Account, socialmedialogin.AppName);
                        Application.Current.Properties.Remove("Id");
                        Application.Current.Properties.Remove("FirstName");
                        Application.Current.Properties.Remove("LastName");
                        Application.Current.Properties.Remove("DisplayName");
                        Application.Current.Properties.Remove("EmailAddress");
                        Application.Current.Properties.Remove("ProfilePicture");

                        Application.Current.Properties.Add("Id", user.Id);
                        Application.Current.Properties.Add("FirstName", user.GivenName);
                        Application.Current.Properties.Add("LastName", user.FamilyName);
                        Application.Current.Properties.Add("DisplayName", user.Name);
                        Application.Current.Properties.Add("EmailAddress", user.Email);
                        Application.Current.Properties.Add("ProfilePicture", user.Picture);

                    }
                    dbconnection database = new dbconnection();
                    database?.AddGoogleCredentials(user.Id, user.Email);

                    restservice restApi = new restservice();

                    // The user returned here carries the server-side token, user id and completion
                    // flag that the next steps read.
                    user = restservice.GetGoogleToken(user);

                    database?.UpdateGoogleAccessToken(user.access_token, user.userid);
                    // A flag of zero sends the user to finish their profile first; any other value
                    // goes straight to the personal page.
                    if (user.is_data_completed == 0)
                    {
                        await Navigation.PushAsync(new editprofile());
                    }
                    else
                    {
                        await Navigation.PushAsync(new registereduserspersonalinfo());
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
                // Mirrors the detaching in OnAuthCompleted, so a failed attempt leaves no handlers
                // attached to the discarded authenticator.
                var authenticator = sender as OAuth2Authenticator;
                if (authenticator != null)
                {
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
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
                // Only hides the popup; the text is overwritten by whichever message shows it
                // next.
                popup.IsVisible = false;

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Method to show the platform loader
        /// </summary>
        /// <returns></returns>
        private async void LoadData()
        {
            try
            {
                // Shows the platform loader and waits one second; the loader is not hidden here,
                // so a caller must call HideLoader.
                ShowLoader();
                await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Shows the platform loading dialog with an Arabic loading message; it stays until
        /// HideLoader is called.
        /// </summary>
        public void ShowLoader()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("تحميل البيانات");
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Method to hide the platform loader
        /// </summary>
        public void HideLoader()
        {
            try
            {
                // HideLoading is called from the UI thread in SignIn, including from the
                // dispatched continuation after login.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        #endregion

    }
}
