/*
 * Builds the login page entirely in code and drives its sign-in flows. The constructor lays out a
 * header, a credential form, several image buttons and a hidden warning overlay, then opens the
 * Xamarin.Auth account store. Many taps and both entries are bound by path only, so they stay
 * inert until OnAppearing assigns a fresh loginviewmodel as BindingContext. SignIn checks the
 * entries, runs restservice.Login off the UI thread, then navigates or shows the overlay. The
 * social handlers build an OAuth2Authenticator and present it, and OnAuthCompleted loads the
 * profile, replaces the user keys in Application.Current.Properties and navigates.
 */
using DrasaVel.CustomRenderer;
using DrasaVel.ViewModel;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
using System.Net.Http;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using static FFImageLoading.Forms.CachedImage;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Application = Xamarin.Forms.Application;
using Entry = Xamarin.Forms.Entry;
using NavigationPage = Xamarin.Forms.NavigationPage;
using ScrollView = Xamarin.Forms.ScrollView;

namespace DrasaVel.Views.en
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class chooselogin : ContentPage
    {
        /// <summary>
        /// Controls created in InitializeComponent and kept as fields: SignIn reads the entries and
        /// toggles the button and overlay, and PopUpOkButton hides the overlay again.
        /// </summary>
        private CustomEntry entry_username;
        private CustomEntry entry_password;
        private SvgCachedImage Btn_signin;
        private ActivityIndicator ActivitySpinner;
        private Grid popup;
        private Label poptext;

        
        /// <summary>
        /// Holds the account found in the store for the app name, and is replaced by the newly
        /// authenticated account in OnAuthCompleted.
        /// </summary>
        private Xamarin.Auth.Account account;

        /// <summary>
        /// Created in the constructor right after the layout is built, and read by both social
        /// login handlers and OnAuthCompleted.
        /// </summary>
        [Obsolete]
        private Xamarin.Auth.AccountStore store;
        
        /// <summary>
        /// Replaced by a new instance each time the page appears, so the bound Email and Password
        /// start from the new model's values.
        /// </summary>
        public DrasaVel.ViewModel.loginviewmodel model;


        /// <summary>
        /// InitializeComponent must run first because it creates popup; any failure is shown in an
        /// alert rather than rethrown, and the alert is not awaited.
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

        /// <summary>
        /// Root grid rows are 50, 60 and star high: the header goes in row 0 and the scrolling form
        /// in row 2. The popup spans all three rows and is added last, so it draws above everything
        /// else when it is visible.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);

            var root = new Grid { BackgroundColor = Color.White };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header bar
            var header = new Grid
            {
                ColumnSpacing = 4,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = FromResources<Color>("HeaderColor"),
                Padding = new Thickness(5)
            };
            Grid.SetRow(header, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            var backIcon = CreateSvgImage("resource://DrasaVel.SvgImages.back_icon.svg");
            backIcon.HorizontalOptions = LayoutOptions.Start;
            backIcon.VerticalOptions = LayoutOptions.Fill;
            AddCommandTap(backIcon, "BackCommand");
            Grid.SetColumn(backIcon, 0);
            header.Children.Add(backIcon);

            var titleLabel = new Label
            {
                Style = FromResources<Style>("RegularText"),
                FontSize = 13,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "LOGIN",
                TextColor = FromResources<Color>("TabSelectionColor"),
                HeightRequest = 40
            };
            Grid.SetColumn(titleLabel, 2);
            header.Children.Add(titleLabel);

            var loginIcon = CreateSvgImage("resource://DrasaVel.SvgImages.login.svg");
            loginIcon.HeightRequest = 28;
            loginIcon.WidthRequest = 28;
            loginIcon.HorizontalOptions = LayoutOptions.Start;
            loginIcon.VerticalOptions = LayoutOptions.Center;
            AddCommandTap(loginIcon, "LoginIconCommand");
            Grid.SetColumn(loginIcon, 1);
            header.Children.Add(loginIcon);

            var orderIcon = CreateSvgImage("resource://DrasaVel.SvgImages.order.svg");
            orderIcon.HorizontalOptions = LayoutOptions.End;
            orderIcon.HeightRequest = 28;
            orderIcon.WidthRequest = 28;
            orderIcon.VerticalOptions = LayoutOptions.Center;
            AddCommandTap(orderIcon, "MyOrderIconCommand");
            Grid.SetColumn(orderIcon, 3);
            header.Children.Add(orderIcon);

            var arabicIcon = CreateSvgImage("resource://DrasaVel.SvgImages.arabic_icon_white_op.svg");
            arabicIcon.HeightRequest = 35;
            arabicIcon.WidthRequest = 50;
            arabicIcon.HorizontalOptions = LayoutOptions.End;
            arabicIcon.VerticalOptions = LayoutOptions.Center;
            AddCommandTap(arabicIcon, "ArabicIconCommand");
            Grid.SetColumn(arabicIcon, 4);
            header.Children.Add(arabicIcon);

            root.Children.Add(header);

            // Login form
            var scroll = new ScrollView();
            Grid.SetRow(scroll, 2);

            var form = new Grid
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                RowSpacing = 6
            };
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26) });
            form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });
            form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(28) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            form.RowDefinitions.Add(new RowDefinition { Height = new GridLength(58) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            form.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

            var introLabel = new Label
            {
                Text = "PLEASE LOGIN TO USE OUR SERVICES",
                TextColor = FromResources<Color>("HeaderColor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 13,
                Padding = new Thickness(6, 0, 6, 0),
                Style = FromResources<Style>("BoldText")
            };
            Grid.SetRow(introLabel, 0);
            Grid.SetColumn(introLabel, 1);
            form.Children.Add(introLabel);

            var usernameBorder = new SfButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = FromResources<Color>("HeaderColor"),
                BorderWidth = 1,
                HeightRequest = 31,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(usernameBorder, 1);
            Grid.SetRow(usernameBorder, 1);
            form.Children.Add(usernameBorder);

            entry_username = new CustomEntry
            {
                TextColor = FromResources<Color>("HeaderColor"),
                Placeholder = "Username",
                FontFamily = "Montserrat-Regular.otf#Montserrat-Regular",
                PlaceholderColor = FromResources<Color>("PlaceholderColor"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Keyboard = Keyboard.Email,
                Margin = new Thickness(10, 0, 0, 0),
                StyleId = "entry_username"
            };
            entry_username.FontSize = Device.GetNamedSize(NamedSize.Small, entry_username);
            entry_username.SetBinding(Entry.TextProperty, "Email");
            Grid.SetRow(entry_username, 1);
            Grid.SetColumn(entry_username, 1);
            form.Children.Add(entry_username);

            var passwordBorder = new SfButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = FromResources<Color>("HeaderColor"),
                BorderWidth = 1,
                HeightRequest = 31,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            passwordBorder.SetBinding(SfButton.CommandProperty, "LoginCommand");
            Grid.SetColumn(passwordBorder, 1);
            Grid.SetRow(passwordBorder, 3);
            form.Children.Add(passwordBorder);

            entry_password = new CustomEntry
            {
                Placeholder = "Password",
                FontFamily = "Montserrat-Regular.otf#Montserrat",
                PlaceholderColor = FromResources<Color>("PlaceholderColor"),
                TextColor = FromResources<Color>("HeaderColor"),
                VerticalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Default,
                VerticalOptions = LayoutOptions.Center,
                IsPassword = true,
                Margin = new Thickness(10, 0, 0, 0),
                StyleId = "entry_password"
            };
            entry_password.FontSize = Device.GetNamedSize(NamedSize.Small, entry_password);
            entry_password.SetBinding(Entry.TextProperty, "Password");
            Grid.SetRow(entry_password, 3);
            Grid.SetColumn(entry_password, 1);
            form.Children.Add(entry_password);

            var forgotPasswordLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = FromResources<Style>("RegularText"),
                VerticalOptions = LayoutOptions.Center,
                Text = "Forgot your password ?",
                Padding = new Thickness(0, 4, 0, 0),
                FontSize = 15,
                TextColor = FromResources<Color>("ForgotPasswordcolor")
            };
            AddCommandTap(forgotPasswordLabel, "ForgotPasswordCommand");
            Grid.SetRow(forgotPasswordLabel, 4);
            Grid.SetColumn(forgotPasswordLabel, 1);
            form.Children.Add(forgotPasswordLabel);

            Btn_signin = CreateSvgImage("resource://DrasaVel.SvgImages.Login_button_login-page.svg");
            Btn_signin.HeightRequest = 48;
            Btn_signin.HorizontalOptions = LayoutOptions.Fill;
            Btn_signin.VerticalOptions = LayoutOptions.Center;
            Btn_signin.IsEnabled = true;
            Btn_signin.StyleId = "Btn_signin";
            var signInTap = new TapGestureRecognizer();
            signInTap.Tapped += SignIn;
            Btn_signin.GestureRecognizers.Add(signInTap);
            Grid.SetRow(Btn_signin, 5);
            Grid.SetColumn(Btn_signin, 1);
            form.Children.Add(Btn_signin);

            var googleButton = CreateSvgImage("resource://DrasaVel.SvgImages.Google_button_login.svg");
            googleButton.HeightRequest = 48;
            googleButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            googleButton.VerticalOptions = LayoutOptions.Center;
            var googleTap = new TapGestureRecognizer();
            googleTap.Tapped += OnGoogleLoginClicked;
            googleButton.GestureRecognizers.Add(googleTap);
            Grid.SetRow(googleButton, 6);
            Grid.SetColumn(googleButton, 1);
            form.Children.Add(googleButton);

            var noAccountLabel = new Label
            {
                Style = FromResources<Style>("RegularText"),
                Text = "Don't have an account?",
                TextColor = FromResources<Color>("ForgotPasswordcolor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(4, 8, 0, 0),
                FontSize = 13
            };
            Grid.SetRow(noAccountLabel, 7);
            Grid.SetColumn(noAccountLabel, 1);
            form.Children.Add(noAccountLabel);

            var signUpButton = CreateSvgImage("resource://DrasaVel.SvgImages.signup_button_login-page.svg");
            signUpButton.HeightRequest = 48;
            signUpButton.HorizontalOptions = LayoutOptions.Fill;
            signUpButton.VerticalOptions = LayoutOptions.Center;
            AddCommandTap(signUpButton, "SignUpCommand");
            Grid.SetRow(signUpButton, 8);
            Grid.SetColumn(signUpButton, 1);
            form.Children.Add(signUpButton);

            var guestButton = CreateSvgImage("resource://DrasaVel.SvgImages.gl-final.svg");
            guestButton.HeightRequest = 33;
            guestButton.HorizontalOptions = LayoutOptions.Fill;
            guestButton.VerticalOptions = LayoutOptions.Center;
            var guestTap = new TapGestureRecognizer();
            guestTap.Tapped += guestlogin;
            guestButton.GestureRecognizers.Add(guestTap);
            Grid.SetRow(guestButton, 9);
            Grid.SetColumn(guestButton, 1);
            form.Children.Add(guestButton);

            ActivitySpinner = new ActivityIndicator
            {
                WidthRequest = 800,
                HeightRequest = 800,
                Color = Color.Red,
                IsRunning = true,
                IsVisible = false,
                IsEnabled = true,
                StyleId = "ActivitySpinner"
            };
            Grid.SetRow(ActivitySpinner, 10);
            Grid.SetColumn(ActivitySpinner, 1);
            form.Children.Add(ActivitySpinner);

            scroll.Content = form;
            root.Children.Add(scroll);

            // Warning popup
            popup = new Grid
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                StyleId = "popup"
            };
            Grid.SetRow(popup, 0);
            Grid.SetRowSpan(popup, 3);

            popup.Children.Add(new BoxView
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Opacity = 0.8
            });

            var popupFrame = new Frame
            {
                BorderColor = FromResources<Color>("Theme_Color"),
                BackgroundColor = FromResources<Color>("Theme_Color"),
                CornerRadius = 5,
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

            var warningIcon = CreateSvgImage("resource://DrasaVel.SvgImages.exclamatory_icon-01.svg");
            warningIcon.HeightRequest = 90;
            warningIcon.WidthRequest = 90;
            warningIcon.HorizontalOptions = LayoutOptions.Center;
            warningIcon.VerticalOptions = LayoutOptions.Center;
            Grid.SetRow(warningIcon, 0);
            popupContent.Children.Add(warningIcon);

            var warningTitle = new Label
            {
                Text = "WARNING",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = FromResources<Style>("BoldText"),
                FontSize = 20,
                TextColor = FromResources<Color>("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(warningTitle, 1);
            popupContent.Children.Add(warningTitle);

            poptext = new Label
            {
                Text = "warning.",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Style = FromResources<Style>("RegularText"),
                FontSize = 15,
                TextColor = FromResources<Color>("Theme_Color"),
                Margin = new Thickness(20, 0, 5, 5),
                HorizontalTextAlignment = TextAlignment.Center,
                StyleId = "poptext"
            };
            Grid.SetRow(poptext, 2);
            popupContent.Children.Add(poptext);

            var okFrame = new Frame
            {
                BackgroundColor = FromResources<Color>("Theme_Color"),
                CornerRadius = 5,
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
                Text = "OK",
                TextColor = Color.White,
                Style = FromResources<Style>("RegularText"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            popupContent.Children.Add(okFrame);

            popupFrame.Content = popupContent;
            popup.Children.Add(popupFrame);
            root.Children.Add(popup);

            Content = root;
        }

        /// <summary>
        /// Hard cast of an application-level resource: a value of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private static T FromResources<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Converts the resource string with FFImageLoading's converter, as XAML would, and
        /// Aspect.Fill stretches the SVG to the requested size.
        /// </summary>
        private static SvgCachedImage CreateSvgImage(string resource)
        {
            return new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(resource)
            };
        }

        /// <summary>
        /// Binds the recognizer's Command by path against the inherited BindingContext, so until
        /// OnAppearing sets the view model the command is null and taps do nothing.
        /// </summary>
        private static void AddCommandTap(View view, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tap);
        }


        /// <summary>
        /// Runs on every appearance, including returns from pushed pages. When offline it pushes
        /// networkerror and returns before creating the view model, so on a first appearance the
        /// bindings stay unresolved.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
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

        /// <summary>
        /// The shipping-country call runs synchronously on the UI thread before navigating. If it
        /// throws, navigation is skipped and an alert shows instead. Neither push is awaited.
        /// </summary>
        public void guestlogin(object sender, EventArgs e) {
            try
            {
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

        /// <summary>
        /// Flow: connectivity check, loader and button off, then an empty-field check, then the
        /// login call on a pool thread, then UI restore, then navigation or the "Invalid Login"
        /// overlay. Each path after ShowLoader hides it again, including the catch.
        /// </summary>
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
                // Passed as the third argument to restservice.Login; it is always true here.
                bool signin = true;
                Btn_signin.IsEnabled = false;
                // Only null or "" count as empty, so a username of " " passes. For example,
                // username "a" and password null waits 2000 ms with the loader up, then shows the
                // overlay.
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
                // Task.Run keeps the blocking Login call off the UI thread; the page resumes on
                // the UI context after the await.
                var loggedIn = await Task.Run(() => restservice.Login(username, password, signin));
                // The continuation runs on a pool thread, so HideLoader and re-enabling the button
                // are queued onto the main thread. Only the queueing is awaited, not the queued
                // work itself.
                await Task.Delay(250).ContinueWith(t => { 
                Device.BeginInvokeOnMainThread(() => { HideLoader()
                ; Btn_signin.IsEnabled = true;
                });
                    
            });

                if (loggedIn == true)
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
                // Any exception, whether from Login or from navigation, ends in the same UI reset
                // and "Invalid Login" overlay.
                HideLoader();
                Btn_signin.IsEnabled = true;
                this.poptext.Text = "Invalid Login";
                this.popup.IsVisible = true;
            }
        }

        /// <summary>
        /// Picks the Google client id and redirect per platform. On any other platform both stay
        /// null, so new Uri(null) throws ArgumentNullException and the catch shows it. The overload
        /// used has an access-token URL, a null client secret and native UI set to true.
        /// </summary>
        [Obsolete]
        void OnGoogleLoginClicked(object sender, EventArgs e)
        {
            try
            {
                string clientId = null;
                string redirectUri = null;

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

                // FirstOrDefault leaves account null when nothing is saved for the app name.
                account = store.FindAccountsForService(DrasaVel.Models.socialmedialogin.AppName).FirstOrDefault();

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

                // Stored in Models.AuthenticationState, overwriting any earlier authenticator,
                // before the presenter opens the login UI.
                Models.AuthenticationState.Authenticator = authenticator;

                var presenter = new Xamarin.Auth.Presenters.OAuthLoginPresenter();
                presenter.Login(authenticator);
            }
            catch(Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "Ok");
            }

        }

        /// <summary>
        /// Same platform selection as the Google handler, but this overload has no access-token URL
        /// and passes false for native UI.
        /// </summary>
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

                var authenticator = new Xamarin.Auth.OAuth2Authenticator
                    (
                        clientId,
                        Models.socialmedialogin.FacebookScope,
                        new Uri(DrasaVel.Models.socialmedialogin.FacebookAuthorizeUrl),
                        new Uri(redirectUri),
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
                    authenticator.Completed -= OnAuthCompleted;
                    authenticator.Error -= OnAuthError;
                }

                if (e.IsAuthenticated)
                {
                    if (authenticator.AuthorizeUrl.Host == "www.facebook.com")
                    {
                        var request = new HttpClient();
                        var access_token = e.Account.Properties["access_token"];

                        // Requests id, names, email and a large picture from the Graph "me"
                        // endpoint, passing the token in the query string.
                        string request_uri = "https://graph.facebook.com/me?fields=id,name,first_name,last_name,email,picture.type(large)&access_token=" + access_token;

                        var response = await request.GetStringAsync(request_uri);
                        var facebookEmail = Newtonsoft.Json.JsonConvert.DeserializeObject<DrasaVel.Models.facebookuser.FacebookEmail>(response);

                        // Saves the new account under the app name, and the assignment also
                        // updates the account field.
                        await store.SaveAsync(account = e.Account, DrasaVel.Models.socialmedialogin.AppName);

                        // Each key is removed before it is added because Add throws on an existing
                        // key, while Remove of a missing key is a no-op.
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
                        Xamarin.Forms.Application.Current.Properties.Add("ProfilePicture", facebookEmail.Picture.Data.Url);
                    }
                    else
                    {
                        DrasaVel.Models.user googleuser = null;
                        // OAuth2Request signs the GET with the authenticated account's token. A
                        // null response leaves googleuser null.
                        var request = new Xamarin.Auth.OAuth2Request("GET", new Uri(DrasaVel.Models.socialmedialogin.GoogleUserInfoUrl), null, e.Account);
                        var response = await request.GetResponseAsync();
                        if (response != null)
                        {
                            string userJson = await response.GetResponseTextAsync();
                            googleuser = Newtonsoft.Json.JsonConvert.DeserializeObject<DrasaVel.Models.user>(userJson);
                        }

                        // Deletes the previously found account before saving the new one, so the
                        // store holds one account for the app name.
                        if (account != null)
                        {
                            store.Delete(account, DrasaVel.Models.socialmedialogin.AppName);
                        }

                        await store.SaveAsync(account = e.Account, DrasaVel.Models.socialmedialogin.AppName);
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
                        // Records the Google id and email locally, then exchanges them through
                        // restservice.GetGoogleToken for a user carrying access_token, userid and
                        // is_data_completed.
                        DrasaVel.Data.dbconnection db = new DrasaVel.Data.dbconnection();
                        db?.AddGoogleCredentials(googleuser.Id, googleuser.Email);

                        DrasaVel.Models.restservice restservice = new DrasaVel.Models.restservice();
                        googleuser = DrasaVel.Models.restservice.GetGoogleToken(googleuser);
                        db?.UpdateGoogleAccessToken(googleuser.access_token, googleuser.userid);

                        // For example, is_data_completed 0 sends the user to editprofile, and any
                        // other value goes to registereduserspersonalinfo.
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

        /// <summary>
        /// Only detaches the handlers: an OAuth error shows no message unless detaching itself
        /// throws.
        /// </summary>
        [Obsolete]
        void OnAuthError(object sender, Xamarin.Auth.AuthenticatorErrorEventArgs e)
        {
            try
            {
                var authenticator = sender as Xamarin.Auth.OAuth2Authenticator;
                if (authenticator != null)
                {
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
        /// Hides the whole overlay, including its translucent white backdrop, so the form becomes
        /// tappable again.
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

        /// <summary>
        /// Shows the loader and waits one second, but never hides the loader itself.
        /// </summary>
        async private void LoadData()
        {
            ShowLoader();
            await Task.Delay(1000);
        }

        /// <summary>
        /// These wrap the Acr.UserDialogs loading dialog, which is shared app-wide, so ShowLoader
        /// and HideLoader must be paired to avoid leaving it on screen.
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
