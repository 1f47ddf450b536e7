namespace DrasaVel.Views.en {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Net;
    using System.Net.Http;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Acr.UserDialogs;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\en\\chooselogin.xaml")]
    public partial class chooselogin : global::Xamarin.Forms.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private DrasaVel.CustomRenderer.CustomEntry entry_username;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private DrasaVel.CustomRenderer.CustomEntry entry_password;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private FFImageLoading.Svg.Forms.SvgCachedImage Btn_signin;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.ActivityIndicator ActivitySpinner;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.Grid popup;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.Label poptext;
        
        private Xamarin.Auth.Account account;

        [Obsolete]
        private Xamarin.Auth.AccountStore store;
        
        public DrasaVel.ViewModel.loginviewmodel model;


        /// <summary>
        /// The popup starts hidden. A failure while building the page is reported in an alert
        /// instead of crashing the app.
        /// </summary>
        public chooselogin() {
            try { 
                this.InitializeComponent();
                this.popup.IsVisible = false;
                store = Xamarin.Auth.AccountStore.Create();
            }
            catch(Exception e)
            {
                this.DisplayAlert("Error", e.Message, "Ok");
            }
        }


        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Without internet access, the network-error page is pushed and the view model is
                // never created or bound for this visit.
                if(Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                this.ActivitySpinner.IsVisible = false;
                this.model = new DrasaVel.ViewModel.loginviewmodel();
                this.BindingContext = model;
            }
            catch(Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void guestlogin(object sender, EventArgs e) {
            try
            {
                // The same connectivity guard as OnAppearing. Navigation is not awaited here
                // because this handler is synchronous.
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    Navigation.PushAsync(new networkerror());
                    return;
                }
                DrasaVel.ViewModel.itemviewmodel viewModel = new DrasaVel.ViewModel.itemviewmodel();
                DrasaVel.Models.restservice restservice = new DrasaVel.Models.restservice();
                viewModel.CountryList = restservice.Listshippingcountries();
                Navigation.PushAsync(new guestpersonalinfo());
            }
            catch(Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public async void SignIn(object sender, EventArgs e)
        {
            try { 
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();
                string username = entry_username.Text;
                string password = entry_password.Text;
                // Passed to Login unchanged on every call from this page.
                bool signin = true;
                // Disabled to block repeated taps while the login request is in flight. Every exit
                // path below turns it back on.
                Btn_signin.IsEnabled = false;
                // Both fields must be non-null and non-empty. On failure the popup appears only
                // after a two-second pause, and the button is re-enabled before returning.
                if (username == "" || username == null || password == "" || password == null)
                {
                    await Task.Delay(2000);
                    this.poptext.Text = "User Name and Password should not be empty";
                    this.popup.IsVisible = true;
                    HideLoader();
                    Btn_signin.IsEnabled = true;
                    return;
                }
                DrasaVel.Models.restservice restservice = new DrasaVel.Models.restservice();
                var retriveLogin = restservice.Login(username, password, signin);
                // The continuation may run off the UI thread, so the loader and button are
                // restored through BeginInvokeOnMainThread. The navigation or popup below can run
                // before that happens.
                await Task.Delay(250).ContinueWith(t => { 
                Device.BeginInvokeOnMainThread(() => { HideLoader()
                ; Btn_signin.IsEnabled = true;
                });
                    
            });

                // Only a true result opens the registered user's page. Anything else shows the
                // popup.
                if (retriveLogin == true)
                {
                  await Navigation.PushAsync(new registereduserspersonalinfo());
                }
                else
                {
                    this.poptext.Text = "Invalid Login";
                    this.popup.IsVisible = true;
                }
                    
            }
            catch(Exception)
            {
                HideLoader();
                Btn_signin.IsEnabled = true;
                this.poptext.Text = "Invalid Login";
                this.popup.IsVisible = true;
            }
        }

        [Obsolete]
        void OnGoogleLoginClicked(object sender, EventArgs e)
        {
            try
            {
                string clientId = null;
                string redirectUri = null;

                // On platforms other than iOS and Android, clientId and redirectUri stay null, and
                // creating the Uri from redirectUri throws into the catch below.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        clientId = Models.socialmedialogin.GoogleiOSClientId;
                        redirectUri = Models.socialmedialogin.GoogleiOSRedirectUrl;
                        break;

                    case Device.Android:
                        clientId = Models.socialmedialogin.GoogleAndroidClientId;
                        redirectUri = Models.socialmedialogin.GoogleAndroidRedirectUrl;
                        break;
                }

                // Takes the first stored account for AppName, or null if none exists. It is kept
                // so the Google path can delete it after a new sign-in.
                account = store.FindAccountsForService(DrasaVel.Models.socialmedialogin.AppName).FirstOrDefault();

                // The client secret is null and native UI is requested, as required for
                // installed-app Google sign-in.
                var authenticator = new Xamarin.Auth.OAuth2Authenticator
                    (
                        clientId,
                        null,
                        Models.socialmedialogin.GoogleScope,
                        new System.Uri(DrasaVel.Models.socialmedialogin.GoogleAuthorizeUrl),
                        new System.Uri(redirectUri),
                        new System.Uri(DrasaVel.Models.socialmedialogin.GoogleAccessTokenUrl),
                        null,
                        true
                    );

                authenticator.Completed += OnAuthCompleted;
                authenticator.Error += OnAuthError;

                // Kept in shared state so the authenticator can be reached from outside this page
                // while the presenter is showing the login UI.
                Models.AuthenticationState.Authenticator = authenticator;

                var presenter = new Xamarin.Auth.Presenters.OAuthLoginPresenter();
                presenter.Login(authenticator);
            }
            catch(Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }

        }

        [Obsolete]
        void OnFacebookLoginClicked(object sender, System.EventArgs e)
        {
            try
            {
                string clientId = null;
                string redirectUri = null;

                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        clientId = Models.socialmedialogin.FacebookiOSClientId;
                        redirectUri = Models.socialmedialogin.FacebookiOSRedirectUrl;
                        break;

                    case Device.Android:
                        clientId = Models.socialmedialogin.FacebookAndroidClientId;
                        redirectUri = Models.socialmedialogin.FacebookAndroidRedirectUrl;
                        break;
                }

                account = store.FindAccountsForService(DrasaVel.Models.socialmedialogin.AppName).FirstOrDefault();

                // Uses the overload with no client secret and no token endpoint, with native UI
                // turned off.
                var authenticator = new Xamarin.Auth.OAuth2Authenticator
                    (
                        clientId,
                        Models.socialmedialogin.FacebookScope,
                        new Uri(DrasaVel.Models.socialmedialogin.FacebookAuthorizeUrl),
                        new Uri(DrasaVel.Models.socialmedialogin.FacebookAccessTokenUrl),
                        null,
                        false
                    );

                authenticator.Completed += OnAuthCompleted;
                authenticator.Error += OnAuthError;

                Models.AuthenticationState.Authenticator = authenticator;

                var presenter = new Xamarin.Auth.Presenters.OAuthLoginPresenter();
                presenter.Login(authenticator);
            }
            catch(Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }


        [Obsolete]
        async void OnAuthCompleted(object sender, Xamarin.Auth.AuthenticatorCompletedEventArgs e)
        {
            try
            {
                var authenticator = sender as Xamarin.Auth.OAuth2Authenticator;
                if (authenticator != null)
                {
                    // Detach both handlers from this authenticator so a later event from it cannot
                    // run the sign-in flow a second time. A new authenticator is built on every
                    // button press.
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
                }

                if (e.IsAuthenticated)
                {
                    if (authenticator.AuthorizeUrl.Host == "www.facebook.com")
                    {
                        var request = new HttpClient();
                        var access_token = e.Account.Properties["access_token"];

                        // The fields list sets the JSON shape read into FacebookEmail. The picture
                        // comes back nested, which is read below as Picture.Data.Url. The access
                        // token travels in the query string.
                        string request_uri = "https://graph.facebook.com/me?fields=id,name,first_name,last_name,email,picture.type(large)&access_token=" + access_token;

                        var response = await request.GetStringAsync(request_uri);
                        var facebookEmail = Newtonsoft.Json.JsonConvert.DeserializeObject<DrasaVel.Models.facebookuser.FacebookEmail>(response);

                        // In the Facebook path, e.Account is saved without first deleting any
                        // earlier account under AppName.
                        await store.SaveAsync(account = e.Account, DrasaVel.Models.socialmedialogin.AppName);

                        // Application.Properties is a dictionary, and Add throws on a key that
                        // already exists. Each key is removed first so a second sign-in in the
                        // same session does not fail.
                        Xamarin.Forms.Application.Current.Properties.Remove("Id");
                        Xamarin.Forms.Application.Current.Properties.Remove("FirstName");
                        Xamarin.Forms.Application.Current.Properties.Remove("LastName");
                        Xamarin.Forms.Application.Current.Properties.Remove("DisplayName");
                        Xamarin.Forms.Application.Current.Properties.Remove("EmailAddress");
                        Xamarin.Forms.Application.Current.Properties.Remove("ProfilePicture");
                        Xamarin.Forms.Application.Current.Properties.Add("Id", facebookEmail.Id);
                        Xamarin.Forms.Application.Current.Properties.Add("FirstName", facebookEmail.First_Name);
                        Xamarin.Forms.Application.Current.Properties.Add("LastName", facebookEmail.Last_Name);
                        Xamarin.Forms.Application.Current.Properties.Add("DisplayName", facebookEmail.Name);
                        Xamarin.Forms.Application.Current.Properties.Add("EmailAddress", facebookEmail.Email);
                        // Throws if the response has no picture object; the outer catch then shows
                        // the message.
                        Xamarin.Forms.Application.Current.Properties.Add("ProfilePicture", facebookEmail.Picture.Data.Url);
                    }
                    else
                    {
                        DrasaVel.Models.user googleuser = null;
                        var request = new Xamarin.Auth.OAuth2Request("GET", new Uri(DrasaVel.Models.socialmedialogin.GoogleUserInfoUrl), null, e.Account);
                        var response = await request.GetResponseAsync();
                        // If no response comes back, googleuser stays null and the property writes
                        // below throw, which ends in the error alert.
                        if (response != null)
                        {
                            string userJson = await response.GetResponseTextAsync();
                            googleuser = Newtonsoft.Json.JsonConvert.DeserializeObject<DrasaVel.Models.user>(userJson);
                        }

                        // In the Google path, the account found when the button was pressed is
                        // deleted before the new one is saved, so that call does not leave two
                        // entries under AppName.
                        if (account != null)
                        {
                            store.Delete(account, DrasaVel.Models.socialmedialogin.AppName);
                        }

                        await store.SaveAsync(account = e.Account, DrasaVel.Models.socialmedialogin.AppName);
                        // Same remove-then-add order as the Facebook branch, so the six profile
                        // keys are replaced rather than duplicated.
                        Xamarin.Forms.Application.Current.Properties.Remove("Id");
                        Xamarin.Forms.Application.Current.Properties.Remove("FirstName");
                        Xamarin.Forms.Application.Current.Properties.Remove("LastName");
                        Xamarin.Forms.Application.Current.Properties.Remove("DisplayName");
                        Xamarin.Forms.Application.Current.Properties.Remove("EmailAddress");
                        Xamarin.Forms.Application.Current.Properties.Remove("ProfilePicture");
                        Xamarin.Forms.Application.Current.Properties.Add("Id", googleuser.Id);
                        Xamarin.Forms.Application.Current.Properties.Add("FirstName", googleuser.GivenName);
                        Xamarin.Forms.Application.Current.Properties.Add("LastName", googleuser.FamilyName);
                        Xamarin.Forms.Application.Current.Properties.Add("DisplayName", googleuser.Name);
                        Xamarin.Forms.Application.Current.Properties.Add("EmailAddress", googleuser.Email);
                        Xamarin.Forms.Application.Current.Properties.Add("ProfilePicture", googleuser.Picture);
                        DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                        db?.AddGoogleCredentials(googleuser.Id, googleuser.Email);

                        DrasaVel.Models.restservice restservice = new DrasaVel.Models.restservice();
                        // The object returned by GetGoogleToken replaces googleuser. Its
                        // access_token, userid and is_data_completed drive the steps that follow.
                        googleuser = DrasaVel.Models.restservice.GetGoogleToken(googleuser);
                        db?.UpdateGoogleAccessToken(googleuser.access_token, googleuser.userid);

                        // An is_data_completed value of 0 sends the user to edit the profile
                        // first. Any other value goes straight to the personal-information page.
                        if (googleuser.is_data_completed == 0)
                        {
                            await Navigation.PushAsync(new editprofile());
                            return;
                        }
                        await Navigation.PushAsync(new registereduserspersonalinfo());
                        return;
                    }

                }

            }
            catch(Exception ex)
            {
                await this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        [Obsolete]
        void OnAuthError(object sender, Xamarin.Auth.AuthenticatorErrorEventArgs e)
        {
            try
            {
                var authenticator = sender as Xamarin.Auth.OAuth2Authenticator;
                if (authenticator != null)
                {
                    // Error and Completed share this cleanup, so whichever fires first leaves the
                    // authenticator with no handlers from this page.
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
                }
            }
            catch(Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Dismisses the shared message popup used by the sign-in checks.
        /// </summary>
        async public void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {
                this.popup.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        async private void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }

        /// <summary>
        /// A single global loading dialog. HideLoader closes it no matter which caller opened it.
        /// </summary>
        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..");
        }

        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
