/*
 * Code-built Arabic, right-to-left login page that offers four routes: username and password,
 * Google, Facebook and guest checkout. InitializeComponent creates every control and stores the
 * ones the handlers need in fields, so it must run before anything touches those fields. The
 * password login calls restservice.Login on a worker thread and reports failures through the
 * in-page popup grid rather than a system alert. Both social logins share one AccountStore, one
 * pair of completion and error handlers, and the static AuthenticationState slot. OnAuthCompleted
 * then copies the profile into Application.Current.Properties and, for Google, continues through
 * dbconnection and restservice before choosing the next page.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DrasaVel.CustomRenderer;
using DrasaVel.Data;
using DrasaVel.Models;
using DrasaVel.Models.facebookuser;
using DrasaVel.ViewModel;
using Newtonsoft.Json;
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrasaVel.Controls;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.Buttons;


namespace DrasaVel.Views.ar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class chooselogin : ContentPage
    {

        #region Public Variable Declaration
        /// <summary>
        /// Holds the previously stored account for socialmedialogin.AppName, looked up when a
        /// social button is tapped; OnAuthCompleted replaces it with the newly authenticated
        /// account.
        /// </summary>
        Account account;
        /// <summary>
        /// Created once in the constructor and shared by both social login paths, both for lookups
        /// and for saving the returned account.
        /// </summary>
        [Obsolete]
        AccountStore store;
        /// <summary>
        /// Recreated on every OnAppearing; the entries bind two-way to settinginfo.userName and
        /// settinginfo.password on it, and the command bindings resolve against it.
        /// </summary>
        public loginviewmodel model;
        /// <summary>
        /// These fields start null and are assigned only inside InitializeComponent.
        /// </summary>
        private CustomEntry entry_username;
        private CustomEntry entry_password;
        private SvgCachedImage Btn_signin;
        private ActivityIndicator ActivitySpinner;
        private Grid popup;
        private Label poptext;
        #endregion

        #region constructors and methods

        public chooselogin()
        {
            try
            {
                // Must come first: it assigns popup and the other control fields, so setting
                // popup.IsVisible any earlier would throw.
                InitializeComponent();
                this.SetValue(NavigationPage.HasNavigationBarProperty, false);
                this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
                // Right-to-left applies to the whole page, so the column and margin layout below
                // mirrors for Arabic text.
                this.SetValue(FlowDirectionProperty, FlowDirection.RightToLeft);
                popup.IsVisible = false;
                store = AccountStore.Create();
            }
            catch (Exception ex)
            {
                // A constructor cannot await, so the alert is fired without waiting for it.
                DisplayAlert("Error", ex.Message, "Ok");
            }

        }

        /// <summary>
        /// Runs each time the page becomes visible, so a new view model replaces any field values
        /// bound earlier.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Without internet, the page pushes the network error page and skips creating the
                // model, which leaves the previous BindingContext in place.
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
                    return;
                }

                itemviewmodel model = new itemviewmodel();
                restservice restservice = new restservice();
                model.CountryList = restservice.Listshippingcountries();
                // The guest route goes straight to guestpersonalinfo without signing in.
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

                // The offline check runs before the loader is shown, so no loading overlay is left
                // open when the network error page is pushed.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Navigation.PushAsync(new networkerror());
                    return;
                }
                ShowLoader();

                string username = entry_username.Text;
                string password = entry_password.Text;
                bool loginbypassword = true;
                // The sign-in image is disabled during the attempt so repeated taps cannot start
                // overlapping logins; every exit path below turns it back on.
                Btn_signin.IsEnabled = false;
                // Both null and empty count as missing, but whitespace-only input passes through
                // to the server.
                if (username == "" || username == null || password == "" || password == null)
                {
                    // Keeps the loader visible for two seconds before the validation message
                    // appears.
                    await Task.Delay(2000);
                    if (username == "" || username == null)
                    {
                        poptext.Text = "يرجى ادخال اسم المستخدم";
                        popup.IsVisible = true;

                    }
                    // Both checks write to the same label, so when both fields are empty the
                    // password message replaces the username message.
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
                // Login runs on a worker thread so the UI thread stays free while the loader is
                // shown.
                var result = await Task.Run(() => data.Login(username, password, loginbypassword));

                // The ContinueWith continuation runs off the UI thread, so hiding the loader and
                // re-enabling the button are sent back to the main thread.
                await Task.Delay(250).ContinueWith((arg) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideLoader();
                        Btn_signin.IsEnabled = true;
                    });
                });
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
                // Any exception, including network failures, is shown as the same invalid-login
                // popup; the exception text is not displayed.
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

                // Only iOS and Android are handled; on any other platform the values stay null,
                // new Uri throws, and the catch shows the message as an alert.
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
                // Reads any account saved earlier for this app, so the Google completion path can
                // delete it before saving the new one.
                account = store.FindAccountsForService(socialmedialogin.AppName).FirstOrDefault();
                // The Google authenticator passes no client secret, includes the access-token URL
                // for the code exchange, and its final argument asks for the native browser UI.
                var authenticator = new OAuth2Authenticator(
                    clientID,
                    null,
                    socialmedialogin.GoogleScope,
                    new Uri(socialmedialogin.GoogleAuthorizeUrl),
                    new Uri(redirectUri),
                    new Uri(socialmedialogin.GoogleAccessTokenUrl),
                    null,
                    true);

                // The same handlers serve Google and Facebook; OnAuthCompleted tells them apart by
                // the authorize URL host.
                authenticator.Completed += OnAuthCompleted;
                authenticator.Error += OnAuthError;

                // Kept in a static slot so platform code handling the redirect can hand the result
                // back to this authenticator.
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
                string clientID = null;
                string redirectUri = null;

                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        clientID = socialmedialogin.FacebookiOSClientId;
                        redirectUri = socialmedialogin.FacebookiOSRedirectUrl;
                        break;

                    case Device.Android:
                        clientID = socialmedialogin.FacebookAndroidClientId;
                        redirectUri = socialmedialogin.FacebookAndroidRedirectUrl;
                        break;
                }

                // Same platform switch and lookup as the Google path, with the Facebook settings.
                account = store.FindAccountsForService(socialmedialogin.AppName).FirstOrDefault();
                // The Facebook authenticator uses the implicit-flow overload with the platform
                // redirect URI chosen above, and false keeps the embedded browser UI.
                var authenticator = new OAuth2Authenticator(
                    clientID,
                    socialmedialogin.FacebookScope,
                    new Uri(socialmedialogin.FacebookAuthorizeUrl),
                    new Uri(redirectUri),
                    null,
                    false);

                // Both handlers are removed again in OnAuthCompleted and OnAuthError, so one login
                // attempt raises at most one result here.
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

        /// <summary>
        /// Handles the Completed event from either provider; when IsAuthenticated is false, it only
        /// detaches the handlers and does nothing else.
        /// </summary>
        [Obsolete]
        async void OnAuthCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            try
            {
                var authenticator = sender as OAuth2Authenticator;
                if (authenticator != null)
                {
                    // Detaching before any await means a repeated event from the same
                    // authenticator cannot run this handler a second time.
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
                }
                user user = null;
                if (e.IsAuthenticated)
                {
                    // The Facebook authenticator was built with the Facebook authorize URL, so its
                    // host identifies which provider finished.
                    if (authenticator.AuthorizeUrl.Host == "www.facebook.com")
                    {
                        var httpClient = new HttpClient();
                        // Requests the profile from the Graph API me endpoint, passing the access
                        // token taken from the account properties.
                        var jsonString = await httpClient.GetStringAsync("https://graph.facebook.com/me?fields=id,name,first_name,last_name,email,picture.type(large)&access_token=" + e.Account.Properties["access_token"]);
                        var jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookEmail>(jsonString);

                        await store.SaveAsync(account = e.Account, socialmedialogin.AppName);

                        // Properties behaves as a dictionary whose Add throws on an existing key,
                        // so each key is removed first; Remove on a missing key is harmless.
                        Application.Current.Properties.Remove("Id");
                        Application.Current.Properties.Remove("FirstName");
                        Application.Current.Properties.Remove("LastName");
                        Application.Current.Properties.Remove("DisplayName");
                        Application.Current.Properties.Remove("EmailAddress");
                        Application.Current.Properties.Remove("ProfilePicture");

                        Application.Current.Properties.Add("Id", jsonResult.Id);
                        Application.Current.Properties.Add("FirstName", jsonResult.First_Name);
                        Application.Current.Properties.Add("LastName", jsonResult.Last_Name);
                        Application.Current.Properties.Add("DisplayName", jsonResult.Name);
                        Application.Current.Properties.Add("EmailAddress", jsonResult.Email);
                        Application.Current.Properties.Add("ProfilePicture", jsonResult.Picture.Data.Url);
                        // The Facebook path ends here after storing the profile, without touching
                        // the database or navigating.
                        return;
                    }
                    else
                    {

                        // OAuth2Request signs the GET with the token carried in e.Account, so no
                        // token is added by hand.
                        var request = new OAuth2Request("GET", new Uri(socialmedialogin.GoogleUserInfoUrl), null, e.Account);
                        var response = await request.GetResponseAsync();
                        if (response != null)
                        {
                            string userJson = await response.GetResponseTextAsync();
                            user = JsonConvert.DeserializeObject<user>(userJson);
                        }

                        // The account found when the button was tapped is deleted before the new
                        // one is saved, so only one entry stays under the app name.
                        if (account != null)
                        {
                            store.Delete(account, socialmedialogin.AppName);
                        }

                        await store.SaveAsync(account = e.Account, socialmedialogin.AppName);
                        Application.Current.Properties.Remove("Id");
                        Application.Current.Properties.Remove("FirstName");
                        Application.Current.Properties.Remove("LastName");
                        Application.Current.Properties.Remove("DisplayName");
                        Application.Current.Properties.Remove("EmailAddress");
                        Application.Current.Properties.Remove("ProfilePicture");

                        // If the response was null, user is still null here; the dereference
                        // throws and the catch shows the message as an alert.
                        Application.Current.Properties.Add("Id", user.Id);
                        Application.Current.Properties.Add("FirstName", user.GivenName);
                        Application.Current.Properties.Add("LastName", user.FamilyName);
                        Application.Current.Properties.Add("DisplayName", user.Name);
                        Application.Current.Properties.Add("EmailAddress", user.Email);
                        Application.Current.Properties.Add("ProfilePicture", user.Picture);

                    }
                    // Stores the Google id and email locally before asking the server for an
                    // application token.
                    dbconnection database = new dbconnection();
                    database?.AddGoogleCredentials(user.Id, user.Email);

                    restservice restApi = new restservice();

                    // The returned user replaces the local one, so access_token, userid and
                    // is_data_completed below come from the server reply.
                    user = restservice.GetGoogleToken(user);

                    database?.UpdateGoogleAccessToken(user.access_token, user.userid);
                    // Zero sends the user to editprofile to finish the profile; any other value
                    // goes to the registered user's info page.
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

        /// <summary>
        /// Only detaches the handlers, so a failed or cancelled login leaves the page as it was and
        /// shows no message.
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
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public async void PopUpOkButton(object sender, EventArgs e)
        {
            try
            {
                // Hiding the grid dismisses both the dimming overlay and the message frame, since
                // both are its children.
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
                // Shows the loader and waits one second but never hides it; HideLoader must be
                // called separately.
                ShowLoader();
                await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        public void ShowLoader()
        {
            try
            {
                // The Acr.UserDialogs loader covers the whole screen while shown.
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
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        #endregion


        /// <summary>
        /// The cast throws if the resource is missing or is not a Color, and that would abort the
        /// page build.
        /// </summary>
        private static Color ResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        private static Style ResourceStyle(string key)
        {
            return (Style)Application.Current.Resources[key];
        }

        private static ImageSource SvgSource(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }

        /// <summary>
        /// Builds the page in code: a 50-point header row, a 60-point row left empty, then a
        /// scrolling form with 15-point gutters. The username and password entries sit on top of
        /// bordered SfButton frames in rows 1 and 3. The image buttons attach tap handlers or bind
        /// commands on the view model. The popup is added to root last and spans all three rows, so
        /// it draws over everything while it is visible.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new Grid { BackgroundColor = Color.White };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new CustomHeaderDarkArabic();
            Grid.SetRow(header, 0);
            header.SetValue(CustomHeaderDarkArabic.TitleTextProperty, "الدخول");
            root.Children.Add(header);

            var scroll = new ScrollView();
            Grid.SetRow(scroll, 2);

            var form = new Grid
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                RowSpacing = 6,
                ColumnSpacing = 0
            };
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(28) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(58) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });

            var introLabel = new Label
            {
                Text = "يرجى الدخول للحساب لطلب الخدمة",
                TextColor = ResourceColor("HeaderColor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 13,
                Padding = new Thickness(6, 0, 6, 0),
                FontAttributes = FontAttributes.Bold,
                Style = ResourceStyle("RegularArabicText")
            };
            Grid.SetRow(introLabel, 0);
            Grid.SetColumn(introLabel, 1);
            form.Children.Add(introLabel);

            var usernameFrame = new SfButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = ResourceColor("HeaderColor"),
                BorderWidth = 1,
                HeightRequest = 31,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(usernameFrame, 1);
            Grid.SetRow(usernameFrame, 1);
            form.Children.Add(usernameFrame);

            entry_username = new CustomEntry
            {
                StyleId = "Arabic",
                FlowDirection = FlowDirection.RightToLeft,
                TextColor = ResourceColor("HeaderColor"),
                Placeholder = "اسم المستخدم",
                FontFamily = "DroidArabicKufi.ttf#DroidArabicKufi",
                PlaceholderColor = ResourceColor("PlaceholderColor"),
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Keyboard = Keyboard.Email,
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(entry_username, 1);
            Grid.SetColumn(entry_username, 1);
            entry_username.SetBinding(Entry.TextProperty, new Binding("settinginfo.userName", BindingMode.TwoWay));
            form.Children.Add(entry_username);

            var passwordFrame = new SfButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = ResourceColor("HeaderColor"),
                BorderWidth = 1,
                HeightRequest = 31,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(passwordFrame, 1);
            Grid.SetRow(passwordFrame, 3);
            passwordFrame.SetBinding(SfButton.CommandProperty, new Binding("LoginCommand"));
            form.Children.Add(passwordFrame);

            entry_password = new CustomEntry
            {
                StyleId = "Arabic",
                FlowDirection = FlowDirection.RightToLeft,
                Placeholder = "كلمة المرور",
                FontFamily = "DroidArabicKufi.ttf#DroidArabicKufi",
                FontSize = 14,
                PlaceholderColor = ResourceColor("PlaceholderColor"),
                TextColor = ResourceColor("HeaderColor"),
                VerticalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Default,
                VerticalOptions = LayoutOptions.Center,
                IsPassword = true,
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(entry_password, 3);
            Grid.SetColumn(entry_password, 1);
            entry_password.SetBinding(Entry.TextProperty, new Binding("settinginfo.password", BindingMode.TwoWay));
            form.Children.Add(entry_password);

            var forgotPasswordLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = ResourceStyle("RegularArabicText"),
                VerticalOptions = LayoutOptions.Center,
                Text = "فقدان كلمة المرور ؟",
                Padding = new Thickness(0, 4, 0, 0),
                FontSize = 15,
                TextColor = ResourceColor("ForgotPasswordcolor")
            };
            Grid.SetRow(forgotPasswordLabel, 4);
            Grid.SetColumn(forgotPasswordLabel, 1);
            var forgotPasswordTap = new TapGestureRecognizer();
            forgotPasswordTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ForgotPasswordCommand"));
            forgotPasswordLabel.GestureRecognizers.Add(forgotPasswordTap);
            form.Children.Add(forgotPasswordLabel);

            Btn_signin = new SvgCachedImage
            {
                StyleId = "Btn_signin",
                HeightRequest = 48,
                Aspect = Aspect.Fill,
                Margin = new Thickness(-10, 0),
                Source = SvgSource("resource://DrasaVel.SvgImages.login-button-login-page-01.svg"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(Btn_signin, 5);
            Grid.SetColumn(Btn_signin, 1);
            var signInTap = new TapGestureRecognizer();
            signInTap.Tapped += SignIn;
            Btn_signin.GestureRecognizers.Add(signInTap);
            form.Children.Add(Btn_signin);

            var googleButton = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 48,
                Margin = new Thickness(-10, 0),
                Source = SvgSource("resource://DrasaVel.SvgImages.Google_button_login-page-ar-01.svg"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(googleButton, 6);
            Grid.SetColumn(googleButton, 1);
            var googleTap = new TapGestureRecognizer();
            googleTap.Tapped += OnGoogleLoginClicked;
            googleButton.GestureRecognizers.Add(googleTap);
            form.Children.Add(googleButton);

            var notRegisteredLabel = new Label
            {
                Style = ResourceStyle("RegularArabicText"),
                Text = "مستخدم غير مسجل؟",
                TextColor = ResourceColor("ForgotPasswordcolor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(4, 8, 0, 0),
                FontSize = 13
            };
            Grid.SetRow(notRegisteredLabel, 7);
            Grid.SetColumn(notRegisteredLabel, 1);
            form.Children.Add(notRegisteredLabel);

            var signUpButton = new SvgCachedImage
            {
                HeightRequest = 48,
                Margin = new Thickness(-10, 0),
                Aspect = Aspect.Fill,
                Source = SvgSource("resource://DrasaVel.SvgImages.signup-button-login-page-01.svg"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(signUpButton, 8);
            Grid.SetColumn(signUpButton, 1);
            var signUpTap = new TapGestureRecognizer();
            signUpTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SignUpCommand"));
            signUpButton.GestureRecognizers.Add(signUpTap);
            form.Children.Add(signUpButton);

            var guestButton = new SvgCachedImage
            {
                HeightRequest = 33,
                Aspect = Aspect.Fill,
                Source = SvgSource("resource://DrasaVel.SvgImages.gl-final-ar-01.svg"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(guestButton, 9);
            Grid.SetColumn(guestButton, 1);
            var guestTap = new TapGestureRecognizer();
            guestTap.Tapped += guestlogin;
            guestButton.GestureRecognizers.Add(guestTap);
            form.Children.Add(guestButton);

            ActivitySpinner = new ActivityIndicator
            {
                StyleId = "ActivitySpinner",
                WidthRequest = 800,
                HeightRequest = 800,
                Color = Color.Red,
                IsRunning = true,
                IsVisible = false,
                IsEnabled = true
            };
            Grid.SetRow(ActivitySpinner, 10);
            Grid.SetColumn(ActivitySpinner, 1);
            form.Children.Add(ActivitySpinner);

            scroll.Content = form;
            root.Children.Add(scroll);

            popup = new Grid
            {
                StyleId = "popup",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(popup, 0);
            Grid.SetRowSpan(popup, 3);

            var overlay = new BoxView
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Opacity = 0.8
            };
            popup.Children.Add(overlay);

            var popupFrame = new Frame
            {
                BorderColor = ResourceColor("Theme_Color"),
                BackgroundColor = ResourceColor("Theme_Color"),
                CornerRadius = 5f,
                Padding = new Thickness(3),
                HasShadow = true,
                Margin = new Thickness(20, 5),
                HeightRequest = 270,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };

            var popupContent = new Grid { BackgroundColor = Color.White };
            popupContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var alertIcon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                HeightRequest = 90,
                WidthRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = SvgSource("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg")
            };
            Grid.SetRow(alertIcon, 0);
            var alertIconTap = new TapGestureRecognizer();
            alertIconTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("LoginIconCommand"));
            alertIcon.GestureRecognizers.Add(alertIconTap);
            popupContent.Children.Add(alertIcon);

            var popupTitle = new Label
            {
                Text = "تنبيه",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = ResourceStyle("RegularArabicText"),
                FontSize = 20,
                TextColor = ResourceColor("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(popupTitle, 1);
            popupContent.Children.Add(popupTitle);

            poptext = new Label
            {
                StyleId = "poptext",
                Text = "تنبيه",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = ResourceStyle("RegularArabicText"),
                FontSize = 15,
                TextColor = ResourceColor("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(poptext, 2);
            popupContent.Children.Add(poptext);

            var okFrame = new Frame
            {
                BackgroundColor = ResourceColor("Theme_Color"),
                CornerRadius = 5f,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5)
            };
            Grid.SetRow(okFrame, 3);
            var okTap = new TapGestureRecognizer();
            okTap.Tapped += PopUpOkButton;
            okFrame.GestureRecognizers.Add(okTap);
            okFrame.Content = new Label
            {
                Text = "موافق",
                TextColor = Color.White,
                Style = ResourceStyle("RegularArabicText"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            popupContent.Children.Add(okFrame);

            popupFrame.Content = popupContent;
            popup.Children.Add(popupFrame);
            root.Children.Add(popup);

            Content = root;
        }
    }
}
