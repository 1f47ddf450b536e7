/*
 * Shows a sign-in page, builds its view tree in code, and signs the user in by username and
 * password through restservice or through Google or Facebook OAuth via Xamarin.Auth.
 * InitializeComponent builds the whole layout and fills the control fields the handlers read, so
 * it must run before any of them. OnAppearing binds a fresh loginviewmodel each time the page
 * shows. Header icons and several links go to that model's commands, while sign-in, Google sign-in
 * and the popup's OK button call handlers on this page. Both OAuth flows end in OnAuthCompleted or
 * OnAuthError, which copy the profile into Application.Current.Properties and save the account in
 * the shared AccountStore.
 */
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
using DrasaVel.Models.facebookuser;
using DrasaVel.CustomRenderer;
using FFImageLoading.Svg.Forms;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class loginpage : ContentPage
    {
        #region Variables
        /// <summary>
        /// The account found in the store when an OAuth button was tapped, later replaced by the
        /// newly signed-in one. The Google branch of OnAuthCompleted deletes this one before
        /// saving, so it is replaced rather than kept beside the new account.
        /// </summary>
        Account account;
        /// <summary>
        /// Platform account store created in the constructor. Accounts are looked up and saved with
        /// socialmedialogin.AppName as the service name.
        /// </summary>
        [Obsolete]
        AccountStore store;
        /// <summary>
        /// View model created anew in each OnAppearing and used as BindingContext. The two-way
        /// entry bindings write into its settinginfo.
        /// </summary>
        public loginviewmodel model;
        /// <summary>
        /// The control fields below are assigned inside InitializeComponent, so they are null until
        /// the constructor has run it.
        /// </summary>
        private CustomEntry entry_username;
        private CustomEntry entry_password;
        private SvgCachedImage Btn_signin;
        private ActivityIndicator ActivitySpinner;
        private Grid popup;
        private Label poptext;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent here is the method at the end of this class. If it throws part-way,
        /// the fields it had not reached stay null, and the catch only shows the message.
        /// </summary>
        public loginpage()
        {
            try
            {
                InitializeComponent();
                popup.IsVisible = false;
                // The store must exist before either OAuth handler runs, since both call
                // FindAccountsForService on it.
                this.store = AccountStore.Create();
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }
           
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Runs every time the page comes to the front, including on return from a pushed page.
        /// Each return therefore swaps in a new loginviewmodel, and the entries show whatever its
        /// settinginfo holds then.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Offline, the network error page is pushed without awaiting it and no view model
                // is bound, so the command bindings stay unresolved until the page appears again
                // online.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    this.Navigation.PushAsync(new networkerror());
                }
                else
                {
                    ActivitySpinner.IsVisible = false;
                    // Setting BindingContext here is what resolves the command and settinginfo
                    // bindings created in InitializeComponent, since child views inherit it from
                    // the page.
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
        /// <summary>
        /// Wired to the sign-in image's tap in InitializeComponent. It reads the entry texts
        /// directly rather than from the view model and shows the UserDialogs loader. It then
        /// disables the button and runs restservice.Login off the UI thread, and either opens
        /// workspace or shows the warning popup with a message.
        /// </summary>
        public async void SignIn(object sender, EventArgs e)
        {
            try
            {
                // Offline, it only opens networkerror; the loader and the button are left
                // untouched on this path.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await this.Navigation.PushAsync(new networkerror());
                }
                else
                {


                    ShowLoader();
                    string username = entry_username.Text;
                    string password = entry_password.Text;
                    // Always true here; it is passed unchanged as Login's third argument.
                    bool status = true;

                    // Disabled for the length of the request; each path below that follows this
                    // line turns it back on.
                    Btn_signin.IsEnabled = false;

                    // Null and empty are both rejected, but a whitespace-only name such as "  "
                    // goes on to Login. The 2 s delay keeps the loader visible before the popup
                    // replaces it.
                    if (username == "" || username == null || password == "" || password == null)
                    {

                        await Task.Delay(2000);

                        poptext.Text = "User Name and Password should not be empty";
                        this.popup.IsVisible = true;

                        HideLoader();
                        Btn_signin.IsEnabled = true;


                        // Returns before restservice is created, so nothing is sent for empty
                        // input.
                        return;
                    }

                    var server = new restservice();
                    // Login is synchronous, so it runs on a worker thread and the UI thread stays
                    // free while the loader is shown.
                    bool loggedIn = await Task.Run(() => server.Login(username, password, status));
                    // The continuation of Task.Delay runs on a pool thread, so the UI changes are
                    // marshalled with BeginInvokeOnMainThread. Awaiting this waits only until that
                    // work is queued, so the navigation below can start before the loader is
                    // actually hidden.
                    await Task.Delay(250).ContinueWith((arg) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HideLoader();
                            Btn_signin.IsEnabled = true;

                        });
                    });

                    // True opens workspace. False, like any exception, shows the same "Invalid
                    // Login" popup, so a failed request and wrong credentials look alike to the
                    // user.
                    if (loggedIn == true)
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
                // Any throw from Login or from navigation lands here. The loader and button are
                // reset because the normal path that does so may not have been reached.
                HideLoader();
                Btn_signin.IsEnabled = true;

                poptext.Text = "Invalid Login";
                this.popup.IsVisible = true;
            }
        }
        #endregion


        #region Login Method
        #region Login Google
        /// <summary>
        /// Starts Google sign-in. It picks the client id and redirect URI for the running platform,
        /// remembers any stored account, builds an authenticator with a token URL and hands it to
        /// the Xamarin.Auth presenter. The result arrives later through OnAuthCompleted or
        /// OnAuthError, not through this method.
        /// </summary>
        [Obsolete]
        void OnGoogleLoginClicked(object sender, EventArgs e)
        {
            try
            {
                string clientId = null;
                string redirectUri = null;

                // Only iOS and Android are handled. On any other platform both values stay null,
                // new Uri(redirectUri) throws, and the catch turns that into an alert.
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
                // FirstOrDefault gives null when nothing is stored under the app name; otherwise
                // the first of several is used.
                account = store.FindAccountsForService(socialmedialogin.AppName).FirstOrDefault();

                // This overload takes a client secret (null here), scope, authorize URL, redirect
                // URL and access-token URL, so the code returned to the redirect is exchanged for
                // a token at GoogleAccessTokenUrl. The final true asks for the native browser UI
                // instead of an embedded web view.
                var authenticator = new OAuth2Authenticator(
                    clientId,
                    null,
                    socialmedialogin.GoogleScope,
                    new Uri(socialmedialogin.GoogleAuthorizeUrl),
                    new Uri(redirectUri),
                    new Uri(socialmedialogin.GoogleAccessTokenUrl),
                    null,
                    true);

                // Both handlers remove both subscriptions when they run, so after either one
                // fires, neither stays attached to this authenticator.
                authenticator.Completed += OnAuthCompleted;
                authenticator.Error += OnAuthError;

                // Kept in the static AuthenticationState.Authenticator so it stays reachable after
                // this method returns, while the sign-in UI is open.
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
        /// <summary>
        /// Same steps as the Google handler, with Facebook's ids. The shorter constructor has no
        /// token URL, so the access token comes back directly in the redirect, and false keeps the
        /// embedded web view rather than the native browser.
        /// </summary>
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

                var authenticator = new OAuth2Authenticator(
                   clientId,
                   socialmedialogin.FacebookScope,
                   new Uri(socialmedialogin.FacebookAuthorizeUrl),
                   new Uri(redirectUri), 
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
                    // Unhooking first keeps later events from this authenticator from reaching the
                    // page again.
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
                }


                if (e.IsAuthenticated)
                {
                    if (authenticator.AuthorizeUrl.Host == "www.facebook.com")
                    {
                        var request_email = new HttpClient();

                        // Calls the Graph API /me endpoint with the token from the account
                        // properties, asking for the name parts, email and a large picture, which
                        // FacebookEmail maps.
                        string Url = "https://graph.facebook.com/me?fields=id,name,first_name,last_name,email,picture.type(large)&access_token=" + e.Account.Properties["access_token"];

                        var getEmail = await request_email.GetStringAsync(Url);

                        FacebookEmail email = JsonConvert.DeserializeObject<FacebookEmail>(getEmail);
                        account = e.Account;
                        // Unlike the Google branch, the earlier account is not deleted before
                        // saving.
                        await store.SaveAsync(account, socialmedialogin.AppName);
                        // Properties.Add throws on an existing key, so every key is removed first;
                        // Remove on a missing key simply returns false. Together they overwrite
                        // the six profile entries of any previous login.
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
                        // The picture URL sits nested under Picture.Data, following the Graph
                        // API's picture object shape.
                        Application.Current.Properties.Add("ProfilePicture", email.Picture.Data.Url);


                    }
                    else
                    {
                        user userinfo = null;
                        // OAuth2Request signs the GET with e.Account's token, so GoogleUserInfoUrl
                        // answers for the user who just signed in.
                        var response = await new OAuth2Request("GET", new Uri(socialmedialogin.GoogleUserInfoUrl), null, e.Account).GetResponseAsync();
                        if (response != null)
                        {
                            string userJson = await response.GetResponseTextAsync();

                            userinfo = JsonConvert.DeserializeObject<user>(userJson);
                        }


                        // Removes the account found when the button was tapped, so the new token
                        // replaces it under the same service name.
                        if (account != null)
                        {
                            store.Delete(account, socialmedialogin.AppName);
                        }
                        account = e.Account;

                        await store.SaveAsync(account, socialmedialogin.AppName);

                        // Same six keys as the Facebook branch, filled from user fields, so later
                        // pages read one layout whichever provider was used.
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


                        // Stores the Google id and email in the local database. Below, it passes
                        // the token and userid returned by GetGoogleToken to
                        // UpdateGoogleAccessToken.
                        dbconnection db = new dbconnection();
                        if (db != null)
                        {
                            db.AddGoogleCredentials(userinfo.Id, userinfo.Email);
                        }
                        var logindetails = new restservice();
                        // The static GetGoogleToken returns a user whose access_token, userid and
                        // is_data_completed drive the steps below; it replaces userinfo.
                        userinfo = restservice.GetGoogleToken(userinfo);
                        if (db != null)
                        {
                            db.UpdateGoogleAccessToken(userinfo.access_token, userinfo.userid);
                        }

                        // An is_data_completed of 0 sends the user to editprofile; any other
                        // value, for example 1, opens workspace.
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
                // Any failure, including a network error from either profile request, is shown as
                // an alert with its message.
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Only detaches both handlers from the failing authenticator; no message is shown to the
        /// user for an OAuth error.
        /// </summary>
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
        /// <summary>
        /// Closes the warning overlay. The message stays in poptext until SignIn overwrites it.
        /// </summary>
        public async void PopUpOkButton(object sender, EventArgs e)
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
        #endregion
        #region "Shimmering Effect"
        /// <summary>
        /// Shows the loader and waits one second; it does not hide the loader itself.
        /// </summary>
        async void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }

        /// <summary>
        /// Shows the Acr.UserDialogs loading overlay with the text "Loading..". HideLoader removes
        /// it, and SignIn pairs the two calls.
        /// </summary>
        public void ShowLoader()
        {
            UserDialogs.Instance.ShowLoading("Loading..");
        }

        public void HideLoader()
        {
            UserDialogs.Instance.HideLoading();
        }
        #endregion

		/// <summary>
		/// Looks up an app-level resource and casts it. A key missing from
		/// Application.Current.Resources, or a value of another type, throws, and in the
		/// constructor that ends up in its catch.
		/// </summary>
		static T Resource<T> (string key)
		{
			return (T)Application.Current.Resources[key];
		}

		static ImageSource SvgResource (string path)
		{
			return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString (path);
		}

		/// <summary>
		/// Builds the whole page in code: a root grid with the header in row 0, an empty 60-unit
		/// row 1, the scrolling form in row 2, and the warning popup spanning all three rows. It
		/// assigns the control fields read by SignIn and the popup handlers. The sign-in, Google
		/// and OK taps go to this class, while the other taps bind to view model commands.
		/// </summary>
		void InitializeComponent ()
		{
			// Hides the navigation bar this page would get inside a NavigationPage, and on iOS
			// keeps content inside the safe area; the header grid takes the bar's place.
			NavigationPage.SetHasNavigationBar (this, false);
			SetValue (Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

			var root = new Grid {
				BackgroundColor = Color.White,
				RowDefinitions = {
					new RowDefinition { Height = 50 },
					new RowDefinition { Height = 60 },
					new RowDefinition { Height = GridLength.Star }
				}
			};

			// Header bar
			var header = new Grid {
				ColumnSpacing = 4,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				BackgroundColor = Resource<Color> ("HeaderColor"),
				Padding = new Thickness (5, 5, 5, 5),
				ColumnDefinitions = {
					new ColumnDefinition { Width = 50 },
					new ColumnDefinition { Width = 50 },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = 50 },
					new ColumnDefinition { Width = 50 }
				}
			};

			// Header columns are 50, 50, star, 50 and 50: back icon in 0, login icon in 1, title
			// in 2, order icon in 3 and the language icon in 4. On a 360-wide screen the star
			// column gets 360 - 10 padding - 200 fixed - 16 spacing = 134.
			var backIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Fill,
				Source = SvgResource ("resource://DrasaVel.SvgImages.back_icon.svg")
			};
			var backTap = new TapGestureRecognizer ();
			backTap.SetBinding (TapGestureRecognizer.CommandProperty, "BackHomeCommand");
			backIcon.GestureRecognizers.Add (backTap);
			Grid.SetColumn (backIcon, 0);
			header.Children.Add (backIcon);

			var titleLabel = new Label {
				Style = Resource<Style> ("RegularText"),
				FontSize = 13,
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Text = "LOGIN",
				TextColor = Resource<Color> ("TabSelectionColor"),
				HeightRequest = 40
			};
			Grid.SetColumn (titleLabel, 2);
			header.Children.Add (titleLabel);

			var loginIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HeightRequest = 28,
				WidthRequest = 28,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = SvgResource ("resource://DrasaVel.SvgImages.login.svg")
			};
			var loginIconTap = new TapGestureRecognizer ();
			loginIconTap.SetBinding (TapGestureRecognizer.CommandProperty, "LoginIconCommand");
			loginIcon.GestureRecognizers.Add (loginIconTap);
			Grid.SetColumn (loginIcon, 1);
			header.Children.Add (loginIcon);

			var orderIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.End,
				HeightRequest = 28,
				WidthRequest = 28,
				VerticalOptions = LayoutOptions.Center,
				Source = SvgResource ("resource://DrasaVel.SvgImages.order.svg")
			};
			var orderTap = new TapGestureRecognizer ();
			orderTap.SetBinding (TapGestureRecognizer.CommandProperty, "MyOrderIconCommand");
			orderIcon.GestureRecognizers.Add (orderTap);
			Grid.SetColumn (orderIcon, 3);
			header.Children.Add (orderIcon);

			var arabicIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				Source = SvgResource ("resource://DrasaVel.SvgImages.arabic_icon_white_op.svg"),
				HeightRequest = 35,
				WidthRequest = 50,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			var arabicTap = new TapGestureRecognizer ();
			arabicTap.SetBinding (TapGestureRecognizer.CommandProperty, "ArabicIconCommand");
			arabicIcon.GestureRecognizers.Add (arabicTap);
			Grid.SetColumn (arabicIcon, 4);
			header.Children.Add (arabicIcon);

			Grid.SetRow (header, 0);
			root.Children.Add (header);

			// Login form
			var form = new Grid {
				BackgroundColor = Color.White,
				Margin = new Thickness (0),
				Padding = new Thickness (0),
				RowSpacing = 6,
				RowDefinitions = {
					new RowDefinition { Height = 26 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = 6 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = 30 },
					new RowDefinition { Height = 48 },
					new RowDefinition { Height = 48 },
					new RowDefinition { Height = 28 },
					new RowDefinition { Height = 48 },
					new RowDefinition { Height = 50 }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = 20 },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = 20 }
				}
			};

			var pleaseLoginLabel = new Label {
				Text = "PLEASE LOGIN TO USE OUR SERVICES",
				TextColor = Resource<Color> ("HeaderColor"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				FontSize = 13,
				Padding = new Thickness (6, 0, 6, 0),
				Style = Resource<Style> ("BoldText")
			};
			// Children.Add(view, left, top) takes the column first and the row second, so (1, 0)
			// is the middle column of the first row. Columns 0 and 2 are 20-unit side margins.
			form.Children.Add (pleaseLoginLabel, 1, 0);

			var usernameBorder = new Syncfusion.XForms.Buttons.SfButton {
				BackgroundColor = Color.Transparent,
				BorderColor = Resource<Color> ("HeaderColor"),
				BorderWidth = 1,
				HeightRequest = 31,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// The transparent bordered button and the entry added next share cell (1, 1). Added
			// first, the button sits behind and draws the outline around the entry.
			form.Children.Add (usernameBorder, 1, 1);

			entry_username = new CustomEntry {
				TextColor = Resource<Color> ("HeaderColor"),
				Placeholder = "Username",
				FontFamily = "Montserrat-Regular.otf#Montserrat-Regular",
				PlaceholderColor = Resource<Color> ("PlaceholderColor"),
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Entry)),
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				Keyboard = Keyboard.Email,
				Margin = new Thickness (10, 0, 0, 0)
			};
			// Two-way, so typed text is written to settinginfo.userName, while SignIn reads the
			// entry's Text directly.
			entry_username.SetBinding (Entry.TextProperty, "settinginfo.userName", BindingMode.TwoWay);
			form.Children.Add (entry_username, 1, 1);

			var passwordBorder = new Syncfusion.XForms.Buttons.SfButton {
				BackgroundColor = Color.Transparent,
				BorderColor = Resource<Color> ("HeaderColor"),
				BorderWidth = 1,
				HeightRequest = 31,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// This border carries the view model's LoginCommand; the sign-in image below uses the
			// SignIn handler instead.
			passwordBorder.SetBinding (Syncfusion.XForms.Buttons.SfButton.CommandProperty, "LoginCommand");
			form.Children.Add (passwordBorder, 1, 3);

			entry_password = new CustomEntry {
				Placeholder = "Password",
				FontFamily = "Montserrat-Regular.otf#Montserrat",
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Entry)),
				PlaceholderColor = Resource<Color> ("PlaceholderColor"),
				TextColor = Resource<Color> ("HeaderColor"),
				VerticalTextAlignment = TextAlignment.Center,
				Keyboard = Keyboard.Default,
				VerticalOptions = LayoutOptions.Center,
				IsPassword = true,
				Margin = new Thickness (10, 0, 0, 0)
			};
			entry_password.SetBinding (Entry.TextProperty, "settinginfo.password", BindingMode.TwoWay);
			form.Children.Add (entry_password, 1, 3);

			var forgotPasswordLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				Style = Resource<Style> ("RegularText"),
				VerticalOptions = LayoutOptions.Center,
				Text = "Forgot your password ?",
				Padding = new Thickness (0, 4, 0, 0),
				FontSize = 15,
				TextColor = Resource<Color> ("ForgotPasswordcolor")
			};
			var forgotPasswordTap = new TapGestureRecognizer ();
			forgotPasswordTap.SetBinding (TapGestureRecognizer.CommandProperty, "ForgotPasswordCommand");
			forgotPasswordLabel.GestureRecognizers.Add (forgotPasswordTap);
			form.Children.Add (forgotPasswordLabel, 1, 4);

			// Kept as a field because SignIn toggles its IsEnabled around the request.
			Btn_signin = new SvgCachedImage {
				HeightRequest = 48,
				Aspect = Aspect.Fill,
				Source = SvgResource ("resource://DrasaVel.SvgImages.Login_button_login-page.svg"),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				IsEnabled = true
			};
			var signInTap = new TapGestureRecognizer ();
			// Tapped calls SignIn directly; unlike the bound links, this path does not go through
			// the view model.
			signInTap.Tapped += SignIn;
			Btn_signin.GestureRecognizers.Add (signInTap);
			form.Children.Add (Btn_signin, 1, 5);

			var googleButton = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HeightRequest = 48,
				Source = SvgResource ("resource://DrasaVel.SvgImages.Google_button_login.svg"),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center
			};
			var googleTap = new TapGestureRecognizer ();
			// Google sign-in starts from this page's handler, and the same page owns the OAuth
			// callbacks and the account store.
			googleTap.Tapped += OnGoogleLoginClicked;
			googleButton.GestureRecognizers.Add (googleTap);
			form.Children.Add (googleButton, 1, 6);

			var noAccountLabel = new Label {
				Style = Resource<Style> ("RegularText"),
				Text = "Don't have an account?",
				TextColor = Resource<Color> ("ForgotPasswordcolor"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness (4, 8, 0, 0),
				FontSize = 13
			};
			form.Children.Add (noAccountLabel, 1, 7);

			var signUpButton = new SvgCachedImage {
				HeightRequest = 48,
				Aspect = Aspect.Fill,
				Source = SvgResource ("resource://DrasaVel.SvgImages.signup_button_login-page.svg"),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center
			};
			var signUpTap = new TapGestureRecognizer ();
			signUpTap.SetBinding (TapGestureRecognizer.CommandProperty, "SignUpCommand");
			signUpButton.GestureRecognizers.Add (signUpTap);
			form.Children.Add (signUpButton, 1, 8);

			// Starts hidden and is hidden again in OnAppearing; loading feedback comes from the
			// UserDialogs overlay.
			ActivitySpinner = new ActivityIndicator {
				WidthRequest = 800,
				HeightRequest = 800,
				Color = Color.Red,
				IsRunning = true,
				IsVisible = false,
				IsEnabled = true
			};
			form.Children.Add (ActivitySpinner, 1, 9);

			// The form scrolls inside root row 2. Its fixed rows add up to 284, plus 54 of row
			// spacing and the two auto-height entry rows, so it can exceed small screens.
			var scroll = new ScrollView { Content = form };
			Grid.SetRow (scroll, 2);
			root.Children.Add (scroll);

			// Warning popup
			popup = new Grid {
				IsVisible = false,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill
			};

			// The 0.8-opacity white box fills the whole overlay behind the frame, covering the
			// page in near-opaque white while the popup is up.
			popup.Children.Add (new BoxView {
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Opacity = 0.8
			});

			// Rows are icon 100, title 30, message auto and OK 50. The fixed rows take 180 of the
			// frame's 270 requested height, leaving room for the text in poptext.
			var popupContent = new Grid {
				BackgroundColor = Color.White,
				RowDefinitions = {
					new RowDefinition { Height = 100 },
					new RowDefinition { Height = 30 },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = 50 }
				}
			};

			var warningIcon = new SvgCachedImage {
				Aspect = Aspect.Fill,
				HeightRequest = 90,
				WidthRequest = 90,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Source = SvgResource ("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg")
			};
			Grid.SetRow (warningIcon, 0);
			popupContent.Children.Add (warningIcon);

			var warningTitle = new Label {
				Text = "WARNING",
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				Style = Resource<Style> ("BoldText"),
				FontSize = 20,
				TextColor = Resource<Color> ("Theme_Color"),
				Margin = new Thickness (20, 0, 5, 0),
				HorizontalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow (warningTitle, 1);
			popupContent.Children.Add (warningTitle);

			// Keeps the placeholder "warning." until SignIn sets a real message before showing the
			// popup.
			poptext = new Label {
				Text = "warning.",
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				Style = Resource<Style> ("RegularText"),
				FontSize = 15,
				TextColor = Resource<Color> ("Theme_Color"),
				Margin = new Thickness (20, 0, 5, 5),
				HorizontalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow (poptext, 2);
			popupContent.Children.Add (poptext);

			var okFrame = new Frame {
				BackgroundColor = Resource<Color> ("Theme_Color"),
				CornerRadius = 5,
				HasShadow = false,
				Padding = new Thickness (0),
				Margin = new Thickness (20, 5),
				Content = new Label {
					Text = "OK",
					TextColor = Color.White,
					Style = Resource<Style> ("RegularText"),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				}
			};
			var okTap = new TapGestureRecognizer ();
			// The OK frame is the only control that closes the popup; it calls PopUpOkButton.
			okTap.Tapped += PopUpOkButton;
			okFrame.GestureRecognizers.Add (okTap);
			Grid.SetRow (okFrame, 3);
			popupContent.Children.Add (okFrame);

			var popupFrame = new Frame {
				BorderColor = Resource<Color> ("Theme_Color"),
				BackgroundColor = Resource<Color> ("Theme_Color"),
				CornerRadius = 5,
				Padding = new Thickness (3),
				HasShadow = true,
				Margin = new Thickness (20, 5),
				HeightRequest = 270,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Center,
				Content = popupContent
			};
			popup.Children.Add (popupFrame);

			// Spanning rows 0 to 2 and added to root last, the popup draws over both the header
			// and the form when visible.
			Grid.SetRow (popup, 0);
			Grid.SetRowSpan (popup, 3);
			root.Children.Add (popup);

			// Assigning Content last puts the finished tree on the page. The constructor then
			// hides the popup and creates the store.
			Content = root;
		}
    }
}
